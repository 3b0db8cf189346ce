/*
 * MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Forestry
{
	public class UploadScreenshotBarController : MonoBehaviour
	{
	
	}
}
