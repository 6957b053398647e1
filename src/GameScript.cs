using System;
using UnityEngine;

[Serializable]
public class GameScript : MonoBehaviour
{
	public Transform cam;
	public Transform playerPosition;
	public bool isCarLightsOn=true;
	public Transform player;
	public GameObject gameState;


	/// <summary>
	/// Every rigidbody under root is put to sleep and flagged, so resetObjects later restores it
	/// asleep rather than awake.
	/// </summary>
	public void putChildsToSleep (GameObject root, GameStateScript state)
	{
		Transform[] childs = (Transform[])root.GetComponentsInChildren(typeof(Transform));
		int count=0;
		foreach( Transform child in childs) 
		{	
			if(child.rigidbody != null)
			{
				child.rigidbody.Sleep();
				state.resetSleeper(child.rigidbody);
				count++;
			}
		}
	}
	
	/// <summary>
	/// First pass counts rigidbodies so the reset arrays are sized exactly; the second pass fills
	/// them in the same order.
	/// </summary>
	public void resetInitAllRigidBodies (GameStateScript state)
	{
		GameObject[] allObjects =GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		int count=0;
		Rigidbody rb=null;
		foreach (GameObject obj in allObjects) 
		{
			rb = (Rigidbody)obj.GetComponent(typeof(Rigidbody));
			if(rb != null)
				count++;
		}
		state.resetAllocate(count);
		
		foreach (GameObject obj in allObjects) 
		{
			rb = (Rigidbody)obj.GetComponent(typeof(Rigidbody));
			if(rb != null)
			{
				state.addResetedObject (obj);
			}
		}
	}


	public void Start () 
	{	
		
		MouseTools.hideCursor();
		object state = gameState.GetComponent("GameStateScript");
		object uiState = gameState.GetComponent("InGameUIScript");

		// Must run before the car is spawned so the player truck is not recorded and reset with
		// the level objects.
		resetInitAllRigidBodies ((GameStateScript)state);
		
		
		// A missing "sleeper" tag leaves sleep null; the exception is swallowed and the level
		// simply has no sleepers.
		try {
			GameObject sleep = (GameObject)GameObject.FindWithTag ("sleeper");
			putChildsToSleep(sleep, (GameStateScript)state);
		}
		catch (Exception ) { }
		
		object type = ((GameStateScript)state).getCarType();
		// The saved car type indexes playerTypes directly, so it must be below playerTypes.Length.
		player = (Transform)UnityEngine.Object.Instantiate(((GameStateScript)state).playerTypes[((Int32)type)], playerPosition.position, Quaternion.identity);

		((GameStateScript)state).setCar( ((CarScript2D)player.GetComponent(typeof(CarScript2D))) );
		((UnityEngine.Object)player).name="TheCar";
		
		object cmscript = ( (CameraMain) (((Component) cam).GetComponent("CameraMain")) );
		((CameraMain)cmscript).body = (Rigidbody)((UnityEngine.Component)player).GetComponent("Rigidbody");
	
		object cps = ((UnityEngine.Component)this).GetComponent("CheckPoints");
		if(cps!=null)
		{
			((CheckPoints)cps).worldCamera = cam;
			((CheckPoints)cps).worldPlayer = player;
		}
		
		object mcc = ((UnityEngine.Component)this).GetComponent("MissionCarCrash");
		if(mcc!=null)
		{
			((MissionCarCrash)mcc).worldPlayer = player;
			((MissionCarCrash)mcc).worldCamera = cam;
		}

		object mj = ((UnityEngine.Component)this).GetComponent("MissionJump");
		if(mj!=null)
		{
			((MissionJump)mj).worldPlayer = player;
			((MissionJump)mj).worldCamera = cam;
		}

		object nscript = ((UnityEngine.Component)this).GetComponent("ContinuousNitro");
		if(nscript!=null)
			((ContinuousNitro)nscript).worldPlayer = player;

		// playerId 0 is the slot checkPointEntered treats as the player when computing the current
		// place.
		object cs = ( (CarScript2D) (player.GetComponent("CarScript2D")));
		((CarScript2D)cs).gameState = gameState;
		((CarScript2D)cs).playerId = 0;
		((CarScript2D)cs).enableLights(isCarLightsOn);
		((CarScript2D)cs).checkPoints = cps;
		((CarScript2D)cs).waterLevel = ((GameStateScript)state).waterLevel;
		
		object ps = (object)((UnityEngine.Component)state).GetComponent("PraiseScript");
		if(ps!=null)
			((PraiseScript)ps).cam = (Camera)((UnityEngine.Component)cam).GetComponent(typeof(Camera));
		
		
		((GameStateScript)state).setInGame(true);
	}

}
