/*
 * Forwards a SetStartLaunch call to the linked LaunchProp's SetLaunchLogic.
 */
using UnityEngine;
namespace BRARIRA.GuideLine
{
	public class LaunchAnimationReciver : MonoBehaviour {
	
		public LaunchProp launchProp;
	
		public void SetStartLaunch(){
			launchProp.SetLaunchLogic();
		}
	}
}
