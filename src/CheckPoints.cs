/*
 * Runs a lap race over an ordered list of checkpoint objects. Start wraps each world object and
 * lights only the first. Each physics step, FixedUpdate points the car and camera at the active
 * checkpoint, adds time unless the start countdown runs, and advances once the player is within
 * maximumDistance. Passing the last checkpoint, or losing the active object, calls GameOver, which
 * counts the lap, gets the race state from the car, records lap times and restarts at checkpoint
 * 0. LateUpdate turns a compass toward the active checkpoint.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckPoints : MonoBehaviour
{
    public GameObject[] worldObjects;
    public Transform worldPlayer;
    public Transform worldCompass;
    public Transform worldCamera;
    public GUIText GUITime;
    public float maximumDistance;
    public float guiGfxSize;
    public int lapAmount;
    public int currentLap;
    public GUITexture guiGfxCheckPoint;
    public Material materialActive;
    public Material materialInactive;
    public GameObject gameState;
    CheckPoint[] checkPoints;
    int activeCheckPoint;
    float trackTime;
    float trackTimeBest;
    float trackTimeLast;
    float totalTime;
    int raceState;
    GUIText GUITimeInstance;
    Vector3 compassRot;
    
    public CheckPoints()
    {
        maximumDistance = 8;
        guiGfxSize = 16;
        lapAmount = 2;
        currentLap = 0;
        activeCheckPoint = 0;
        trackTime = 0;
        // -1 means no lap recorded yet; GameOver treats any negative best as unset.
        trackTimeBest = -1;
        trackTimeLast = -1;
        totalTime = 0;
        raceState = 0;
    }

    /// <summary>
    /// Resets times and laps only while index 1 is active, just after the first checkpoint was
    /// passed; returns 1 when it reset and 0 otherwise.
    /// </summary>
    public int tryReset(){
        if (activeCheckPoint == 1)
        {
            totalTime = 0;
            trackTime = 0;
            currentLap = 0;
            return 1;
        }
        return 0;
    }
    
    public void GameOver()
    {
        // After the car reports a non-zero race state nothing more happens here, although
        // FixedUpdate keeps calling this every step from then on.
        if (raceState != 0) return;
        currentLap++;
        CarScript2D car = (CarScript2D)worldPlayer.GetComponent("CarScript2D");
        raceState = car.raceEnd(currentLap, totalTime);
        // A state of 2 from the car switches on the grayscale effect on the camera, if it has one.
        if (raceState == 2)
        {
            GrayscaleEffect gray = (GrayscaleEffect)worldCamera.GetComponent(typeof(GrayscaleEffect));
            if (gray != null) gray.enabled = true;
        }
        activeCheckPoint = 0;
        checkPoints[0].obj.renderer.material = materialActive;
        trackTimeLast = trackTime;
        // Keeps the shorter lap: with a best of 40 and this lap at 35, the best becomes 35.
        if (trackTime < trackTimeBest || trackTimeBest < 0) trackTimeBest = trackTime;
        trackTime = 0;
    }
    
    public void FixedUpdate()
    {
        CheckPoint checkPoint = checkPoints[activeCheckPoint];
        // A destroyed checkpoint object compares equal to null in Unity, so it ends the lap just
        // like passing the last checkpoint.
        if (checkPoint.obj == null || raceState != 0) GameOver();
        else
        {
            CarScript2D car = (CarScript2D)worldPlayer.GetComponent("CarScript2D");
            car.setCheckPoint(checkPoint.obj.transform);
            CameraMain cam = (CameraMain)worldCamera.GetComponent("CameraMain");
            cam.setCheckPoint(checkPoint.obj.transform);
            GameStateScript state = (GameStateScript)gameState.GetComponent("GameStateScript"); //for quick dereference when passing events
            if (!state.isInStartCountdown())
            {
                trackTime += Time.fixedDeltaTime;
                totalTime += Time.fixedDeltaTime;
            }
            state.currentTime = totalTime;
            float distance = Vector3.Distance(checkPoint.obj.transform.position, worldPlayer.position);
            if (distance < maximumDistance)
            {
                checkPoint.obj.renderer.material = materialInactive;
                // Only the last index ends a lap: with 4 checkpoints, indices 0 to 2 advance and
                // index 3 calls GameOver.
                if (activeCheckPoint < checkPoints.Length - 1)
                {
                    activeCheckPoint++;
                    state.checkPointEntered(0);
                    checkPoints[activeCheckPoint].obj.renderer.material = materialActive;
                }
                else GameOver();
            }
        }
    }
    
    public void LateUpdate()
    {
        if (worldCompass != null)
        {
            Vector3 comp = checkPoints[activeCheckPoint].obj.transform.position - worldPlayer.position;
            comp.y = 0;
            // Exponential smoothing keeps 92% of the old direction and blends in 8% of the new
            // flat direction, so the compass swings gradually instead of snapping.
            compassRot *= 0.92f;
            compassRot += comp.normalized * 0.08f;
            worldCompass.rotation = Quaternion.LookRotation(compassRot);
            // Floats the compass 2 units in front of and 0.5 below the camera so it stays in view.
            worldCompass.position = worldCamera.position;
            worldCompass.position += worldCamera.forward * 2;
            worldCompass.position += (-worldCamera.up) * 0.5f;
        }
    }
    
    public void Start()
    {
        activeCheckPoint = 0;
        // FixedUpdate and LateUpdate index into checkPoints, so it is built here; worldObjects
        // needs at least one entry because index 0 is lit.
        int length = worldObjects.Length;
        checkPoints = new CheckPoint[length];
        for (int a = 0; a < length; a++)
        {
            checkPoints[a] = new CheckPoint();
            checkPoints[a].obj = worldObjects[a];
            checkPoints[a].obj.renderer.material = materialInactive;
        }
        checkPoints[0].obj.renderer.material = materialActive;
    }
}

/// <summary>
/// One checkpoint of the lap, wrapping its world object.
/// </summary>
[Serializable]
public class CheckPoint
{
    public GameObject obj;
}
