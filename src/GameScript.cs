/*
 * Sets up a race scene when it starts: it records every physics body for later resets, marks the
 * tagged sleeper group, spawns the selected car, and wires that car to the camera, the optional
 * mission scripts and the shared game state. It works through the GameStateScript on gameState,
 * whose accessors forward to its static main instance. It finishes by marking the game as running.
 */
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


	public void putChildsToSleep (GameObject root, GameStateScript state)
	{
		// The result includes root's own Transform along with those of all its descendants.
		Transform[] childs = (Transform[])root.GetComponentsInChildren(typeof(Transform));
		foreach( Transform child in childs) 
		{	
			if(child.rigidbody != null)
			{
				child.rigidbody.Sleep();
				// Flags the body so that later level resets put it back to sleep instead of waking
				// it.
				state.resetSleeper(child.rigidbody);
			}
		}
	}
	
	public void resetInitAllRigidBodies (GameStateScript state)
	{
		// Counts first and records afterwards, so resetAllocate can size its arrays to exactly the
		// number of bodies found.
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
		GameStateScript state = (GameStateScript)gameState.GetComponent("GameStateScript");

		// Runs before the car is instantiated, so the player's car is not among the recorded
		// bodies.
		resetInitAllRigidBodies (state);
		
		
		// If no sleeper object is found, the exception from the lookup or from the null root is
		// swallowed, and the scene runs with no sleepers.
		try {
			GameObject sleep = GameObject.FindWithTag ("sleeper");
			putChildsToSleep(sleep, state);
		}
		catch (Exception ) { }
		
		int type = state.getCarType();
		// The stored car type indexes playerTypes directly, so it must lie within that array.
		player = (Transform)UnityEngine.Object.Instantiate(state.playerTypes[type], playerPosition.position, Quaternion.identity);

		state.setCar( (CarScript2D)player.GetComponent(typeof(CarScript2D)) );
		player.name="TheCar";
		
		CameraMain cmscript = (CameraMain)cam.GetComponent("CameraMain");
		cmscript.body = (Rigidbody)player.GetComponent("Rigidbody");
	
		// The mission components are optional, and each one that is attached gets the spawned car
		// and the camera.
		CheckPoints cps = (CheckPoints)GetComponent("CheckPoints");
		if(cps!=null)
		{
			cps.worldCamera = cam;
			cps.worldPlayer = player;
		}
		
		MissionCarCrash mcc = (MissionCarCrash)GetComponent("MissionCarCrash");
		if(mcc!=null)
		{
			mcc.worldPlayer = player;
			mcc.worldCamera = cam;
		}

		MissionJump mj = (MissionJump)GetComponent("MissionJump");
		if(mj!=null)
		{
			mj.worldPlayer = player;
			mj.worldCamera = cam;
		}

		ContinuousNitro nscript = (ContinuousNitro)GetComponent("ContinuousNitro");
		if(nscript!=null)
			nscript.worldPlayer = player;

		CarScript2D cs = (CarScript2D)player.GetComponent("CarScript2D");
		cs.gameState = gameState;
		cs.playerId = 0;
		cs.enableLights(isCarLightsOn);
		cs.checkPoints = cps;
		cs.waterLevel = state.waterLevel;
		
		PraiseScript ps = (PraiseScript)state.GetComponent("PraiseScript");
		if(ps!=null)
			ps.cam = (Camera)cam.GetComponent(typeof(Camera));
		
		
		// Set last, after the car and every listener are wired up.
		state.setInGame(true);
	}

}
