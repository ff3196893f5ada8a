/*
 * Forwards a close-by-key request to the TabletCanvas found among its parents.
 */
using UnityEngine;

public class ClosableTablet : MonoBehaviour
{
	private void CloseByKey()
	{
		GetComponentInParent<TabletCanvas>().CloseTabletByKey();
	}
}
