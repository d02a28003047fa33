/*
 * Soft assertions: each ASSERT overload logs an error when its condition is false or its argument
 * is null, and execution continues. Evaluation logs through Dev.Log, while EvaluationNet logs
 * straight through UnityEngine.Debug.
 */
using System;

namespace RALNEZO
{
	public class Evaluation
	{
		public static void ASSERT( bool con ) { if( !con ) Dev.Log.Error("ASSERT"); }
		/// <summary>
		/// Unity's overloaded null comparison applies to this overload, so a destroyed object also
		/// fails the check.
		/// </summary>
		public static void ASSERT( UnityEngine.Object obj ) { if( null == obj ) Dev.Log.Error("ASSERT"); }
		public static void ASSERT( object obj ) { if( null == obj ) Dev.Log.Error("ASSERT"); }
		public static void ASSERT( bool con, object msg ) { if( !con ) Dev.Log.Error("ASSERT - "+msg); }
		public static void ASSERT( UnityEngine.Object obj, object msg ) { if( null == obj ) Dev.Log.Error("ASSERT - "+msg); }
		public static void ASSERT( object obj, object msg ) { if( null == obj ) Dev.Log.Error("ASSERT - "+msg); }
	}
	public class EvaluationNet
	{
		public static void ASSERT( bool con, object msg ) { if( !con ) UnityEngine.Debug.LogError("ASSERT - "+msg); }
		public static void ASSERT( UnityEngine.Object obj, object msg ) { if( null == obj ) UnityEngine.Debug.LogError("ASSERT - "+msg); }
		public static void ASSERT( object obj, object msg ) { if( null == obj ) UnityEngine.Debug.LogError("ASSERT - "+msg); }
	}
}
