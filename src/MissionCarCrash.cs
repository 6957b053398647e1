/*
 * Runs a crash-count mission. Start spawns a text display near the top left and starts the
 * countdown from startTime. Each physics step shows the crashed cars against maxCrashAmount and
 * the time left. Running out of time or reaching the crash target gives the car game over code 4
 * and turns the camera grayscale.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionCarCrash : MonoBehaviour {
	public Transform worldPlayer;
	public Transform worldCamera;
	public GUIText GUITime;
	public float startTime;
    public int maxCrashAmount = 0;
    public GameObject gameState;
	GUIText GUIInstance;
    float timeLeft;

    public void Start()
    {
        GUIInstance = (GUIText)Instantiate(GUITime, new Vector3(0.02f, 0.96f, 0), Quaternion.identity);
        timeLeft = startTime;
    }
	
	public void FixedUpdate()
    {
        CarScript2D car = (CarScript2D)worldPlayer.GetComponent("CarScript2D");
        GUIInstance.text = "Crashed: " + GameStateScript.main.playerCrashedCars + "/" + maxCrashAmount;
        timeLeft -= Time.fixedDeltaTime;
        bool skip = false;
        // The negated test also ends the mission at exactly zero time left.
        if (!(timeLeft > 0)) skip = true;
        if (GameStateScript.main.playerCrashedCars >= maxCrashAmount) skip = true;
        if(!skip) GUIInstance.text += "\n" + ("Time left: " + GameStateScript.getTimeAsString(timeLeft));
        else
        {
            car.gameOver(4);
            GrayscaleEffect gray = (GrayscaleEffect)worldCamera.GetComponent(typeof(GrayscaleEffect));
            if (gray != null) gray.enabled = true;
        }
	}
}
