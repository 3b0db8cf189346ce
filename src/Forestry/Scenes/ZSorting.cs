/*
 * On each ZSortingTarget.Sorting broadcast, moves this object to sorting layer "s1" when above the
 * target's y and to "s4" when at or below it.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class ZSorting : MonoBehaviour 
	{
		private Sorting sorting;
		/// <summary>
		/// zdepth remembers the "s4" side, so SortingOverride runs only on the first call or when
		/// the side changes.
		/// </summary>
		private bool zdepth;
		private bool firstSorting;

		
		private void Start () 
		{ 
			ZSortingTarget.Sorting += OnSorting;
			sorting = gameObject.AddComponent<Sorting>();
		}

		private void OnSorting ( float targetY ) 
		{
			if( transform.position.y > targetY )
			{
				if( !firstSorting )
				{
					sorting.SortingOverride( "s1", true );
					firstSorting = true;
				}else if( zdepth ){
					sorting.SortingOverride( "s1", true );
					zdepth = false;
				}
			}else{
				if( !firstSorting )
				{
					sorting.SortingOverride( "s4", true );
					firstSorting = true;
					zdepth = true;
				}else if( !zdepth ){
					sorting.SortingOverride( "s4", true );
					zdepth = true;
				}
			}
		}

		void OnDestroy ()
		{
			ZSortingTarget.Sorting -= OnSorting;
		}
	}
}
