/*
 * Singleton pool that loads the character list table and indexes each Character twice, by idnum
 * and by id string, in two sorted dictionaries that are filled together. Awake registers the path
 * and runs DoLoad with Load per row and Link afterwards. A lookup by either key asserts on a miss.
 * Enumeration and Count follow the idnum index.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// CharacterPool
	/// </summary>
	public class CharacterPool : TableLoaderSingle<CharacterPool> {
		private SortedDictionary<int, Character> listInt;

		private SortedDictionary<string, Character> listStr;
		/// <summary>
		/// Counts the idnum index only; listStr receives the same objects.
		/// </summary>
		public override int Count { get { return null == listInt ? 0 : listInt.Count; } }

		private void Awake() {
			listInt = new SortedDictionary<int, Character>();
			listStr = new SortedDictionary<string, Character>();

			paths.Add( "Table/Server/UserCharacterList" );
			DoLoad( Load, Link );
		}

		/// <summary>
		/// listStr is cleared only inside this check, because both dictionaries are created
		/// together in Awake.
		/// </summary>
		protected override void _OnDestroy() {
			if( null != listInt ) {
				foreach( KeyValuePair<int, Character> pair in listInt ) {
					Character flyweight = pair.Value;
					flyweight.Dispose();
				}
				listInt.Clear();
				listInt = null;
				listStr.Clear();
				listStr = null;
			}
		}

		/// <summary>
		/// Yields characters in ascending idnum order, because listInt is a SortedDictionary.
		/// </summary>
		public override IEnumerator GetEnumerator() {
			if( null == listInt || listInt.Count == 0 ) {
				Evaluation.ASSERT( false, "[RALNEZO] flyweight list is empty." );
				yield break;
			}

			foreach( KeyValuePair<int, Character> pair in listInt ) {
				Character flyweight = pair.Value;
				yield return flyweight;
			}
		}

		public bool Get( string ID, out Character character ) {
			if( !listStr.TryGetValue( ID, out character ) ) {
				Evaluation.ASSERT( false, "[RALNEZO] Cannot find character : " + ID );
				return false;
			}
			return true;
		}
		/// <summary>
		/// Performs the same lookup as the bool overload, but returns null on a miss.
		/// </summary>
		public Character Get( string ID ) {
			Character character = null;
			if( !listStr.TryGetValue( ID, out character ) ) {
				Evaluation.ASSERT( false, "[RALNEZO] Cannot find character : " + ID );
				return null;
			}
			return character;
		}

		public bool Get( int IDnum, out Character character ) {
			if( !listInt.TryGetValue( IDnum, out character ) ) {
				Evaluation.ASSERT( false, "[RALNEZO] Cannot find character : " + IDnum );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Each row makes a new Character and rows are never merged, so a repeated idnum or id
		/// makes Add throw ArgumentException.
		/// </summary>
		private void Load( CSVRow row ) {
			Character flyweight = new Character();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link() {
			foreach( Character flyweight in this )
				flyweight.Link();
		}
	}
}
