/*
 * Singleton pool that reads one upgrade table per character, eight paths in all, into a sorted
 * dictionary keyed by id. A row whose id is already present goes to the same CharacterUpgrade,
 * which appends one level per row. After loading, Link resolves each upgrade's skills and, through
 * Append, grows mMax into the highest stat seen across the levels. max is complete only after that
 * pass.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// CharacterUpgradePool
	/// </summary>
	public class CharacterUpgradePool : TableLoaderSingle<CharacterUpgradePool> {
		private SortedDictionary<string, CharacterUpgrade> list;
		public override int Count { get { return null == list ? 0 : list.Count; } }

		/// <summary>
		/// Holds the running maximum of the levels' stats with skills, built up by Append.
		/// </summary>
		private Status mMax;
		public Status max { get { return mMax; } }

		private void Awake() {
			list = new SortedDictionary<string, CharacterUpgrade>();

			paths.Add( "Table/Server/Miki" );
			paths.Add( "Table/Server/Jina" );
			paths.Add( "Table/Server/Martin" );
			paths.Add( "Table/Server/Dana" );
			paths.Add( "Table/Server/Brian" );
			paths.Add( "Table/Server/Natasha" );
			paths.Add( "Table/Server/Zio" );
			paths.Add( "Table/Server/Dorosi" );

			// Cleared before DoLoad, so the first Append starts from a cleared Status.
			mMax = new Status();
			mMax.Clear();

			DoLoad( Load, Link );
		}

		protected override void _OnDestroy() {
			if( null != list ) {
				foreach( KeyValuePair<string, CharacterUpgrade> pair in list ) {
					CharacterUpgrade flyweight = pair.Value;
					flyweight.Dispose();
				}
				list.Clear();
				list = null;
			}
		}

		/// <summary>
		/// Yields upgrades in ascending id order, and Link walks them in that order; asserts and
		/// yields nothing when the pool is empty.
		/// </summary>
		public override IEnumerator GetEnumerator() {
			if( null == list || list.Count == 0 ) {
				Evaluation.ASSERT( false, "[RALNEZO] flyweight list is empty." );
				yield break;
			}

			foreach( KeyValuePair<string, CharacterUpgrade> pair in list ) {
				CharacterUpgrade flyweight = pair.Value;
				yield return flyweight;
			}
		}

		public bool Get( string ID, out CharacterUpgrade entity ) {
			if( !list.TryGetValue( ID, out entity ) ) {
				Evaluation.ASSERT( false, "[RALNEZO] Cannot find upgrade : " + ID );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Called from CharacterUpgrade.Link once per level; it replaces mMax with the result of
		/// Utility.MaximizeStat.
		/// </summary>
		public void Append( Status stat ) {
			mMax = Utility.MaximizeStat( mMax, stat );
		}

		private void Load( CSVRow row ) {
			CharacterUpgrade entity;
			// A new id creates the upgrade; a known id sends the row to the existing one, which
			// adds a level.
			if( !list.TryGetValue( row.ID, out entity ) ) {
				entity = new CharacterUpgrade();
				entity.Load( row );
				list.Add( entity.ID, entity );
			}
			else
				entity.Load( row );
		}

		private void Link() {
			foreach( CharacterUpgrade entity in this )
				entity.Link();
		}
	}
}
