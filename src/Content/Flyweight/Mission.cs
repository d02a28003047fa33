/*
 * Holds one mission row: id, idnum, name, type, a numeric value, a description and up to three
 * rewards as Gift objects. Load reads the row, derives SimpleType from type and builds gifts from
 * the reward columns. Link runs after loading; it localizes name and desc with the value and links
 * each gift. The same class serves both the daily and the main mission pools.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// Mission
	/// </summary>
	public class Mission : IFlyweight {
		protected int support;
		protected string name;
		protected string type;
		protected string simpleType;
		protected float value1;
		protected List<Gift> gifts = new List<Gift>();
		protected string desc;

		public Mission() {
		}

		public int Support { get { return support; } }
		public string Name { get { return name; } }
		public string Type { get { return type; } }
		/// <summary>
		/// type으로 단순화 한 형태
		/// ex) attack_daughter, attack_daughter_yellow.
		/// </summary>
		public string SimpleType { get { return simpleType; } }
		public float Value { get { return value1; } }

		public List<Gift> Gifts { get { return gifts; } }

		public string Desc { get { return desc; } }

		public override void Dispose() {
		}

		public static DailyMissionPool DAILY_POOL { get { return TableLoaderSingle<DailyMissionPool>.Inst; } }
		public static MainMissionPool MAIN_POOL { get { return TableLoaderSingle<MainMissionPool>.Inst; } }

		public void Load( CSVRow row ) {
			row.Get( "id", out id );
			row.Get( "idnum", out idNum );
			row.Get( "name", out name );
			row.Get( "type", out type );
			row.Get( "value", out value1 );
			row.Get( "desc", out desc );
			SetSimpleType( type );

			// Each reward column is optional; a missing column, an empty cell or "0" adds no gift.
			// Item rewards carry the id with value 1, while cash and mito rewards parse the cell
			// as an int, which throws on non-numeric text.
			if( row.IsExist( "reward_item" ) ) {
				string gift;
				row.Get( "reward_item", out gift );
				if( "0" != gift && !string.IsNullOrEmpty( gift ) ) {
					Gift g = new Gift();
					g.content = Define.Contents.Item;
					g.id = gift;
					g.value = 1;
					gifts.Add( g );
				}
			}
			if( row.IsExist( "reward_cash" ) ) {
				string gift;
				row.Get( "reward_cash", out gift );
				if( "0" != gift && !string.IsNullOrEmpty( gift ) ) {
					Gift g = new Gift();
					g.content = Define.Contents.Cash;
					g.value = int.Parse( gift );
					gifts.Add( g );
				}
			}
			if( row.IsExist( "reward_mito" ) ) {
				string gift;
				row.Get( "reward_mito", out gift );
				if( "0" != gift && !string.IsNullOrEmpty( gift ) ) {
					Gift g = new Gift();
					g.content = Define.Contents.Mito;
					g.value = int.Parse( gift );
					gifts.Add( g );
				}
			}
		}

		public void Link() {
			// The value is cast to long, which drops any fraction: 2.7 becomes 2.
			Localize.Set( ref name, (long)value1 );
			Localize.Set( ref desc, (long)value1 );
			
			foreach( Gift g in gifts )
				g.Link();
		}

		/// <summary>
		/// type으로 단순화 한 형태
		/// ex) attack_daughter, attack_daughter_yellow.
		/// </summary>
		private void SetSimpleType( string type ) {
			// 마지막 '_red', '_blue', '_yellow' 는 빼서 간단한 형태로 변환한다.
			string tmp = type;
			// Example: attack_daughter_yellow splits into three parts, so yellow is removed and
			// the trailing '_' is trimmed, giving attack_daughter. attack_daughter has only two
			// parts and is kept as it is.
			string[] split = tmp.Split( '_' );
			if( split.Length < 3 ) {
				simpleType = type;
				return;
			}

			// Replace removes every occurrence of the last part in the string, not only the
			// trailing one.
			tmp = tmp.Replace( split[ split.Length - 1 ], string.Empty );
			tmp = tmp.TrimEnd( '_' );
			simpleType = tmp;
		}
	}
}
