/*
 * Holds the building groups read under one table id: each row becomes an Entity, filed into the
 * edge, far, near or cross list by its type column. BuildingGroupPool calls Load once per row and
 * sends rows with the same id to the same object, so a group can gather several entities across
 * lists. Each Entity keeps a locked name and a list of Nodes built from numbered random and clone
 * column pairs. The lists are exposed only as read-only wrappers, and Dispose clears and nulls
 * them.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// BuildingGroup
	/// </summary>
	public class BuildingGroup : IFlyweight {
		/// <summary>
		/// Entity
		/// </summary>
		public struct Entity {
			/// <summary>
			/// One numbered candidate: the name from a randomN column and the count from the
			/// matching cloneN column.
			/// </summary>
			public struct Node {
				public string Name { get { return name; } }
				private string name;
				public int CloneCount { get { return cloneCount; } }
				private int cloneCount;

				public Node( string _name, int _count ) {
					name = _name;
					cloneCount = _count;
				}
			}
			
			public string Locked { get { return locked; } }
			private string locked;
			public IList<Node> Randoms { get { return randoms.AsReadOnly(); } }
			private List<Node> randoms;

			public Entity( string _locked, List<Node> _randoms ) {
				locked = _locked;
				randoms = _randoms;
			}
		}

		/// <summary>
		/// Each accessor wraps its list in a read-only view, so callers cannot add to or remove
		/// from the lists.
		/// </summary>
		public IList<Entity> Edge { get { return edge.AsReadOnly(); } }
		protected List<Entity> edge = new List<Entity>();
		public IList<Entity> Far { get { return far.AsReadOnly(); } }
		protected List<Entity> far = new List<Entity>();
		public IList<Entity> Near { get { return near.AsReadOnly(); } }
		protected List<Entity> near = new List<Entity>();
		public IList<Entity> Cross { get { return cross.AsReadOnly(); } }
		protected List<Entity> cross = new List<Entity>();

		/// <summary>
		/// Dispose
		/// </summary>
		public override void Dispose() {
			if( null != edge ) {
				edge.Clear();
				edge = null;
			}
			if( null != far ) {
				far.Clear();
				far = null;
			}
			if( null != near ) {
				near.Clear();
				near = null;
			}
			if( null != cross ) {
				cross.Clear();
				cross = null;
			}
		}

		public static BuildingGroupPool POOL { get { return TableLoaderSingle<BuildingGroupPool>.INST; } }

		/// <summary>
		/// Load
		/// </summary>
		/// <param name="row">CSVRow</param>
		public void Load( CSVRow row ) {
			// Sets idNum to -1 on every row, so groups carry -1 as their numeric id.
			idNum = -1;
			row.Get( "id", out id );

			string type;
			row.Get( "type", out type );
			// string.Compare with two arguments is case-sensitive, so a type such as "Far" reaches
			// the warning branch and the row adds no entity.
			if( 0 == string.Compare( type, "far" ) )
				load( row, far );
			else if( 0 == string.Compare( type, "near" ) )
				load( row, near );
			else if( 0 == string.Compare( type, "edge" ) )
				load( row, edge );
			else if( 0 == string.Compare( type, "cross" ) )
				load( row, cross );
			else
				Dev.Log.Warning( "[RALNEZO] wrong type, or don't use this yet.. [" + type + "]" );
		}

		/// <summary>
		/// load
		/// </summary>
		/// <param name="row">CSVRow</param>
		/// <param name="list">List of Entity</param>
		private void load( CSVRow row, List<Entity> list ) {
			string locked;
			row.Get( "locked", out locked );

			// Scans random1, random2 and so on, and stops at the first index whose column is
			// missing, so the numbering must have no gaps; for example, columns random1, clone1,
			// random2 and clone2 with random2 empty yield one Node.
			List<Entity.Node> randomEntity = new List<Entity.Node>();
			int i = 1;
			string index = "random" + i;
			string cloneIndex = "clone" + i;
			while( row.IsExist( index ) ) {
				string name;
				row.Get( index, out name );
				int count;
				row.Get( cloneIndex, out count );

				// A blank name skips only this slot; the scan still goes on to the next index.
				if( string.Empty != name ) {
					Entity.Node ent = new Entity.Node( name, count );
					randomEntity.Add( ent );
				}

				++i;
				index = "random" + i;
				cloneIndex = "clone" + i;
			}

			// Every accepted row adds exactly one Entity, even when no random slot was filled.
			Entity e = new Entity( locked, randomEntity );
			list.Add( e );
		}

		/// <summary>
		/// link
		/// </summary>
		public void Link() {
		}
	}
}
