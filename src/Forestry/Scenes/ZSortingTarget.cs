/*
 * Puts itself on "s3" once, then every frame broadcasts the target's world y to each ZSorting
 * listener.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class ZSortingTarget : MonoBehaviour 
	{
		
		public Transform target;

		public delegate void Messager ( float targetY );
		public static event Messager Sorting;

		
		private void Start () 
		{
			GetComponent<Sorting>().SortingOverride("s3",true);
		}

		private void Update () 
		{
			if( Sorting != null )
				Sorting( target.position.y );
		}
	}
}
