/*
 * Runs a long-jump mission. Each physics step shows the car's current jump distance and the time
 * left of a countdown from startTime. When time runs out, a distance above the stored best is
 * saved as a new result. The car then gets game over code 3 and the camera turns grayscale.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionJump : MonoBehaviour {
	public Transform worldPlayer;
	public Transform worldCamera;
	public GUIText GUITime;
	public float startTime;
    public GameObject gameState;
	GUIText GUIInstance;
    float timeLeft;
	
	public void Start()
    {
        GUIInstance = (GUIText)Instantiate(GUITime, new Vector3(0.02f, 0.96f, 0), Quaternion.identity);
        timeLeft = startTime;
    }
	
	public void FixedUpdate(){
        CarScript2D car = (CarScript2D)worldPlayer.GetComponent("CarScript2D");
        GameStateScript state = (GameStateScript)gameState.GetComponent("GameStateScript");
        var distance = car.longJumpDistance;
        // Jumps under 10 count as 0, so small hops are neither shown nor saved.
        if (distance < 10) distance = 0;
        GUIInstance.text = "Distance: " + distance;
        timeLeft -= Time.fixedDeltaTime;
        if (timeLeft > 0)
        {
            GUIInstance.text += "\n" + ("Time left: " + GameStateScript.getTimeAsString(timeLeft));
        }
        else
        {
            if (distance > GameStateScript.main.bestTime) state.newSavedResult(distance, 0, 0);
            car.gameOver(3);
            GrayscaleEffect gray = (GrayscaleEffect)worldCamera.GetComponent(typeof(GrayscaleEffect));
            if (gray != null) gray.enabled = true;
        }
    }
}
