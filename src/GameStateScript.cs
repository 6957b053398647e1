/*
 * Keeps race and session state that survives scene loads: the chosen car and level, race flags,
 * pause, finish results, checkpoint placing and a snapshot of physics bodies used to reset a
 * level. Every accessor reads or writes the static main instance, so any GameStateScript in a
 * scene acts on the first one created. Finish times flow from addResult into HighScores, where
 * medal 0 is best and 3 means none, and car unlocks are stored as PlayerPrefs flags.
 */
using System;
using UnityEngine;

[Serializable]
public class Result
{
 	public float time;
}




[Serializable]
	public class GameStateScript : MonoBehaviour {
	
public static GameStateScript main = null;

public int selectedCar = 0;
public Transform[] playerTypes;
public LevelData selectedLevel;
/// <summary>
/// After Awake this holds the saved best for the selected level, and a value of 0 or less means
/// there is none yet.
/// </summary>
public float bestTime=-1;
private bool unlockedLevel=false;
	
private bool inGame=true, inResultScreen=false, inStartCountdown=false;
public int lapAmount;
public float[] medalTimes;

/// <summary>
/// These four arrays are parallel: index i in each one describes the same recorded object.
/// </summary>
private GameObject[] resetedObjects;
private Vector3[] resetedPositions;
private Quaternion[] resetedRotations;
private bool[] resetedSleeps;
private int resetedAmount=0;

public float waterLevel=0;
	
public void setCar (CarScript2D to)
{
	main.car = to;
}
public CarScript2D getCar ()
{
	return main.car;
}
	
public void setInGame (bool to)
{
	main.inGame = to;
}
public bool isInGame()
{
	return main.inGame;
}
	
public void setInResultScreen (bool to)
{
	main.inResultScreen = to;
}
public bool isInResultScreen()
{
	return main.inResultScreen;
}

public void setInStartCountdown (bool to)
{
	main.inStartCountdown = to;
}
public bool isInStartCountdown()
{
	return main.inStartCountdown;
}


//pause stuff

private bool paused=false;
private float timeScale;
private float fixedDeltaTime;
private CarScript2D car;

	
public void setPaused (bool to)
{
	// Returning early on a repeated call keeps the saved scale from being overwritten with 0.
	if(main.paused == to)
		return;
	
	float DO_PAUSE = 0;
	
	if(to)
	{
		// The saved scale is restored on unpause, so a scale other than 1 survives a pause.
		main.timeScale = Time.timeScale;
		Time.timeScale = DO_PAUSE;
	}
	else
	{
		Time.timeScale = main.timeScale;
	}

	main.paused = to; 
}
	
public bool isPaused()
{
	return main.paused;
}
	
public int addResult (float time, bool isPlayerCar)
{

	// results holds MAX_RESULTS entries, so at most four finishes fit between the resets done in
	// Awake.
	main.results[main.resultAmount].time = time;
	main.resultAmount ++;

	if(isPlayerCar)
	{
		main.playerPlace =1;
		for (int i=0;i<3;i++)
		{	
			// Compares whole hundredths. With medalTimes {60, 70, 80} and a time of 65.3, 6530 >
			// 6000 raises the place to 2, then 6530 <= 7000 stops the loop, so the place is 2. A
			// time slower than all three medal times gives place 4.
			if(((int)(time*100) ) <= (int)(medalTimes[i]*100))
				break;
			main.playerPlace++;
		}

		if(main.playerPlace == 1)
			announcer.playSound(announcer.missionRecordSound);
		else if(main.playerPlace < 4 )
			announcer.playSound(announcer.missionSuccessSound);
		else
			announcer.playSound(announcer.missionFailSound);

		// The medal passed on is place minus 1. isNextLevelOpen is evaluated before HighScores
		// stores this result, so it reflects the state before this finish.
		main.unlockedLevel = HighScores.newSavedResult(main.selectedLevel.id, main.selectedCar, time, main.playerPlace -1, isNextLevelOpen(main.selectedLevel.id) );

		if(time < main.bestTime || main.bestTime <=0)
			main.bestTime = time;
	}

	return main.resultAmount;
}


public int[] places;

public AnnouncerAudioHandler announcer;

public bool showMedalLimits=true;

public static int MAX_RESULTS=4;

public Result[] results;

public int resultAmount=0, playerPlace=0;

public int playerCurrentPlace = 0;
public float playerJumpResult =0;

public int playerCrashedCars = 0;
public float playerRotation = 0;

public float currentTime = 0;
/// <summary>
/// The third field is hundredths: 65.5 gives second 65, min 1, sec 5 and 6550 % 100 = 50, so the
/// output is "1:05:50".
/// </summary>
public static string getTimeAsString (float totalTime)
{
	int second=0;
	second = (int)totalTime;	
	int min=0;
	int sec=0, msec=0;
	min = second / 60;
	sec = second % 60; 
	msec = (int)((totalTime*100)%100);
	
	string s = string.Empty;
	s += min + ":";
		
	if(sec<10)
		s+="0";
		
	s += sec;
	s += ":";
	
	if(msec<10)
		s+="0";
	
	s += msec;
	

	return s;
}

public void checkPointEntered(int playerId)
{	
	main.places[playerId] = main.places[playerId] +1;

	int firstPlace = main.places[0];
	main.playerCurrentPlace = 1;
	// Index 0 is the player. With places {3, 4, 2, 5}, two entries are ahead, so the player's
	// place is 3.
	for (int i=1;i<MAX_RESULTS;i++)
	{
		if(main.places[i] > firstPlace)
			main.playerCurrentPlace++;
	}

}


public void Awake(){
	// The first instance becomes main and is kept across loads. Later instances only reset main's
	// per-race state and copy their own lapAmount into it.
	if(main == null)
	{
		DontDestroyOnLoad(this);
		main = this;
		places = new int[MAX_RESULTS];
		results = new Result[MAX_RESULTS];
		for (int i=0;i<MAX_RESULTS;i++)
		{
			results[i]= new Result();
		}
		
		HighScores.start();
	}
	
	for (int i=0;i<MAX_RESULTS;i++)
	{	
		main.places[i] = 0;
	}
	main.resultAmount = 0;
	main.playerCrashedCars = 0;
	
	main.lapAmount = lapAmount;


	// Needs main.selectedLevel to be set before this Awake runs.
	main.bestTime = HighScores.getBestTime(main.selectedLevel.id);


	// With medal limits off, the game is marked as not running, and Escape then returns to the
	// menu.
	if(showMedalLimits == false)
	{
		setInGame(false);
	}
	else
	{
		InGameUIScript ui = (InGameUIScript) GetComponent("InGameUIScript");
		ui.start321Go();
	}

	MasterVolume.updateListeners();
}



	
/// <summary>
/// Searches the recorded list, so it only finds bodies that were added after resetAllocate.
/// </summary>
public void resetSleeper (Rigidbody bo)
{
	int amount= resetedObjects.Length;
	for (int i = 0; i < amount; i++) 
	{
		Rigidbody rb = resetedObjects[i].rigidbody;
		if( rb == bo )
		{
			resetedSleeps[i] = true;
			break;
		}
	}
	
}

public void resetAllocate(int amount)
{
	resetedPositions = new Vector3[amount];
	resetedRotations = new Quaternion[amount];
	resetedObjects = new GameObject[amount];
	resetedSleeps = new bool[amount];
	resetedAmount = 0;
}

public void addResetedObject(GameObject obj)
{
		Transform transf = obj.transform;
		resetedObjects[resetedAmount] = obj;
		resetedPositions[resetedAmount] = transf.position;
		resetedRotations[resetedAmount] = transf.rotation;
		resetedAmount++;
}
		
/// <summary>
/// Re-captures the current poses of the same objects. The fresh sleep array is all false, so every
/// body is woken on reset until resetSleeper marks it again.
/// </summary>
public void resetInit()
{
	int amount= resetedObjects.Length;
	resetedPositions = new Vector3[amount];
	resetedRotations = new Quaternion[amount];
	resetedSleeps = new bool[amount];
	
	for (int i = 0; i < amount; i++) 
	{
		Transform transf = resetedObjects[i].transform;
		
		resetedPositions[i] = transf.position;
		resetedRotations[i] = transf.rotation;
	}
}

public void resetObjects(int isFirst)
{
	int amount= resetedObjects.Length;
	for (int i = 0; i < amount; i++) 
	{
		Transform transf = resetedObjects[i].transform;
			
		transf.position = resetedPositions[i];
		transf.rotation = resetedRotations[i];
		
		Rigidbody rb = resetedObjects[i].rigidbody;
		if(rb != null)
		{
			// Velocities are cleared only on non-kinematic bodies.
			if(!rb.isKinematic)
			{
				rb.velocity = new Vector3(0,0,0);
				rb.angularVelocity = new Vector3(0,0,0);
			}
			
			if(resetedSleeps[i]  == true)
				rb.Sleep();
			else 
				rb.WakeUp();
		}
		
	}

	
	// Clears the triggered flag on every ExplosionTrigger so explosions can fire again after the
	// reset.
	UnityEngine.Object[] expl = UnityEngine.Object.FindObjectsOfType (typeof(ExplosionTrigger));
	foreach(ExplosionTrigger ex in expl)
			ex.isTriggered = false ;

	if(isFirst == 1)
	{
		InGameUIScript ui = (InGameUIScript) GetComponent("InGameUIScript");
		ui.start321Go();
	}
}	

public int getCarType ()
{
	return main.selectedCar;
}

public void setCarType (object type)
{
	// The unboxing cast throws unless type is a boxed int.
	main.selectedCar = (int) type;
}
	
public void setSelectedLevel (LevelData to)
{
	main.selectedLevel = to;
}
	
public void setDefault ()
{
main.selectedCar = 0;
}

public bool isLevelOpen (int levelId)
{
	if(levelId == 0)
		return true;

	// A level opens once the level before it has any medal, which means a best medal below 3.
	return getBestMedal (levelId-1) < 3;
}

public bool isNextLevelOpen (int levelId)
{
	// The last level reports its next level as open, so finishing it never counts as unlocking
	// one.
	if(levelId + 1 >= GameData.getLevels().Length)
		return true;

	return getBestMedal (levelId) < 3;
}

public bool didUnlockLevel ()
{
	return main.unlockedLevel;
}


/// <summary>
/// Keeps a result that ends a level without addResult, e.g. a jump distance, as the best result.
/// </summary>
public void newSavedResult (float result, int car, int medal)
{
	main.bestTime = result;
	HighScores.newSavedResult(main.selectedLevel.id, car, result, medal, isNextLevelOpen(main.selectedLevel.id));
}

public string getSavedResultAsString (int levelId) { return HighScores.getBestResultAsString (levelId); }
public float getBestResult (int level) { return HighScores.getBestTime(level); }
public int getBestMedal (int level) { return HighScores.getBestMedal(level); }
	
public void reset ()
{
	PlayerPrefs.DeleteAll();
	setDefault ();
}
public bool hasUnlock (UnlockData u)
{
	// Only a stored 1 counts as unlocked, and a missing key reads as 0.
	return PlayerPrefs.GetInt ("UNLOCK" + u.type, 0) == 1;
}
public void setUnlock (UnlockData u)
{
	PlayerPrefs.SetInt ("UNLOCK" + u.type, 1);
}
public void clearUnlock (UnlockData u)
{
	PlayerPrefs.SetInt ("UNLOCK" + u.type, 0);
}
public UnityScript.Lang.Array getAllUsersUnlocks ()
{
	UnityScript.Lang.Array returnMe = new UnityScript.Lang.Array();
	for (var i = 0; i < GameData.unlocks.Length; i++) {
		if(hasUnlock(GameData.unlocks[i]))
			returnMe.Push(GameData.unlocks[i]);
	}
	return returnMe;
}
	
public void Update ()
{
	// Only main handles input, so extra instances in a scene do not toggle pause twice.
	if(this != main)
		return;
		
	if(Input.GetKeyDown(KeyCode.Escape))
		if(!isInGame())
			Application.LoadLevel("MenuBgScene3D");
		else if(!isInResultScreen())		
		setPaused(!isPaused());
}
	
}
