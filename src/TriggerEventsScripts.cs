/*
 * Holds scene behaviours for the driving level: a bridge that rocks on a sine wave, and triggers
 * that wake physics bodies, shift the camera or set off an explosion. The triggers react only to a
 * collider whose name starts with "CarChass". The chase camera smooths its distance and height
 * toward targets each physics step and probes terrain height by raycast. CheckPoints passes it the
 * current checkpoint.
 */
using System;
using UnityEngine;

//FLICKERING BRIDGE//
[Serializable]
public class FlipBridgeScript : MonoBehaviour {
	public float flipSpeed;
	public float flipAmount;
	public Vector3 flipMult;
	public float flipPhase;
	public FlipBridgeScript(){ flipMult = new Vector3(0, 0, 1); }
	
	public void FixedUpdate()
    {
		// Swings between -flipAmount and +flipAmount at angular frequency flipSpeed; flipPhase
		// shifts one bridge's swing in time against another's.
		float value = Mathf.Sin(flipSpeed * (Time.timeSinceLevelLoad + flipPhase)) * flipAmount;
		float flip = flipMult.x * value;
		Quaternion rotation = transform.localRotation;
        Quaternion q;
        // The value goes straight into raw quaternion components, not angles; flipMult, by default
        // (0,0,1), picks which components receive it, and each write rereads localRotation first.
        rotation.x = flip;
		transform.localRotation = rotation;
		flip = flipMult.y * value;
		q = transform.localRotation;
        q.y = flip;
        transform.localRotation = q;
		flip = flipMult.z * value;
		q = transform.localRotation;
        q.z = flip;
        transform.localRotation = q;
	}
}
//WAKE UP//
[Serializable]
public class Awake : MonoBehaviour {
	bool isTriggered;
	public Rigidbody[] bodies;
	public Awake() { isTriggered = false; }
	
	public void OnTriggerEnter(Collider other) 
	{			
		// The first CarScript2D found is taken as the player, and the bodies wake only while that
		// car is not resetting.
		if(!other.name.StartsWith("CarChass"))return;
        object[] cars = FindObjectsOfType(typeof(CarScript2D));
        if (cars.Length > 0)
        {
            CarScript2D car = (CarScript2D)cars[0];
            if (!car.isPlayerReseting)
            {
                for (int a = 0; a < bodies.Length; a++) bodies[a].WakeUp();
            }
        }
	}
}
[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow {}
//Camera Control!
[Serializable]
public class CameraMain : MonoBehaviour {
	public Rigidbody body;
	public float distance = 10;
	public float heightDifference = 0;
	public float heightDamping = 2;
	public float rotationDamping = 3;
	Vector3 lookatTarget;
	public float rotationAngleAdd = 0;
	public float distanceAdd = 0;
	public bool isFixed = false;
	Vector3 pos;
	Vector3 posFix;
	Vector3 posFixHeight;
	public Vector3 posAdd;
	public bool useHeightFix = true;
	Vector3 lookAt;
	Vector3 lookAtFix;
	Vector3 lookAtFixHeight;
	double DISTANCE_SCALE_SPEED;
	double HEIGHT_DIFFERENCE_SCALE_SPEED;
	double MAX_HEIGHT_DIFFERENCE;
	double MIN_HEIGHT_DIFFERENCE;
	int cameraIndex;
	Vector3[] posExtraCameras;
	GameStateScript gameState;
	float currentDistance;
	public Transform checkPoint;
	public Transform checkPointLast;
	
	public CameraMain()
    {
		pos = new Vector3(3, 0.2f, 3); //Position of the camera relative to the players transform
		posFix = new Vector3(0, 0.2f, 0.8f);
		posFixHeight = new Vector3(0, 0, 0);
		posAdd = new Vector3(0, 0, 0);
		lookAt = new Vector3(-3, 4, 0); //Lookat position of the camera relative to the players transform
		lookAtFix = new Vector3(0.35f * -1, 0.1f, 0);
		lookAtFixHeight = new Vector3(0, 1, 0);
		// These are blend factors per physics step: distance moves 4% and height difference 1% of
		// the way to its target each step.
		this.DISTANCE_SCALE_SPEED = 4 * 0.01f;
		this.HEIGHT_DIFFERENCE_SCALE_SPEED = 1 * 0.01f;
		this.MAX_HEIGHT_DIFFERENCE = 5;
		this.MIN_HEIGHT_DIFFERENCE = -20;
		this.cameraIndex = 0;
		// Index 0 selects the computed chase view; entries 1 and 2 are fixed offsets added to the
		// player's position.
		this.posExtraCameras = new Vector3[] { new Vector3(), new Vector3(3, 1, 10), new Vector3(6, 15, 20) };
		this.currentDistance = 20;
	}
	
	public void setCheckPoint(Transform obj)
    {
		// Ignores repeats of the same transform, so checkPointLast keeps the previous distinct
		// checkpoint even though CheckPoints calls this every step.
		if (obj == checkPoint) return;
		checkPointLast = checkPoint;
		checkPoint = obj;
	}
	
	public void Update()
    {
		if (gameState == null)
        {
			object[] s = FindObjectsOfType(typeof(GameStateScript));
			if(s.Length>0)gameState = (GameStateScript)s[0];
		}
		if (!gameState.isInResultScreen() && Input.GetKeyDown(KeyCode.C))
        {
			// The C key cycles the view 0, 1, 2, 0 while no result screen is shown.
			cameraIndex = (cameraIndex+1)%posExtraCameras.Length;
			Debug.Log("camera "+cameraIndex);
		}
	}
	
	public void FixedUpdate()
    {
		// Does nothing until a body is assigned.
		if(!body)return;
        Transform targetTransform = body.transform;
        if (isFixed)
        {
            lookatTarget = new Vector3(targetTransform.position.x, targetTransform.position.y, targetTransform.position.z);
            transform.LookAt(lookatTarget);
        }
        else
        {
            // Speed is scaled by 0.03 and clamped to 0..1, so the wanted distance runs from 18 at
            // rest to 36 at about 33.3 units/s or more, plus distanceAdd.
            float speed = body.velocity.magnitude;
            speed *= 0.03f;
            if (speed < 0) speed = 0;
            if (speed > 1) speed = 1;
            float wantedDist = 18 + 18 * speed + distanceAdd;
            distance = (float)(wantedDist * DISTANCE_SCALE_SPEED + distance * (1 - DISTANCE_SCALE_SPEED));
            float y1 = targetTransform.position.y;
            
            // Samples the ground 7 units toward negative x of the car; the height difference is
            // clamped to -20..5 before smoothing.
            float y2 = getTerrainHeight(targetTransform.position.x - 7, targetTransform.position.z);
            float diff = y2 - y1;
            if (diff < MIN_HEIGHT_DIFFERENCE) diff = (float)MIN_HEIGHT_DIFFERENCE;
            else if (diff > MAX_HEIGHT_DIFFERENCE) diff = (float)MAX_HEIGHT_DIFFERENCE;
            if (useHeightFix) heightDifference = (float)(diff * HEIGHT_DIFFERENCE_SCALE_SPEED + (1 - HEIGHT_DIFFERENCE_SCALE_SPEED) * heightDifference);
            else heightDifference = 0;
            
            Vector3 targetPos = targetTransform.position;
            if (cameraIndex == 0)
            {
                // With distance 20, pos (3,0.2,3) plus posFix (0,0.2,0.8) times 20 gives an offset
                // of (3,4.2,19); posFixHeight is zero by default, so the height term adds nothing.
                targetPos.x += pos.x + distance * posFix.x + Mathf.Abs(posFixHeight.x * heightDifference) * -1;
                targetPos.y += pos.y + distance * posFix.y + Mathf.Abs(posFixHeight.y * heightDifference) * -1;
                targetPos.z += pos.z + distance * posFix.z + Mathf.Abs(posFixHeight.z * heightDifference);
                targetPos += posAdd;
            }
            else
            {
                targetPos.x += posExtraCameras[cameraIndex].x;
                targetPos.y += posExtraCameras[cameraIndex].y;
                targetPos.z += posExtraCameras[cameraIndex].z;
            }
            Vector3 camPos = transform.position;
            // Each axis follows at its own rate: z lerps by 2 times dt, x closes 8 times dt of the
            // gap and y snaps; at dt 0.02 that is 4% and 16% of the gap per step.
            camPos.z = Mathf.Lerp(transform.position.z, targetPos.z, 2 * Time.fixedDeltaTime);
            transform.position = camPos;
            camPos = transform.position;
            camPos.x = transform.position.x + (targetPos.x - transform.position.x) * Time.fixedDeltaTime * 8;
            transform.position = camPos;
            camPos = transform.position;
            camPos.y = targetPos.y;
            transform.position = camPos;
            float groundHeight = getTerrainHeight(transform.position.x, transform.position.z);
            // Keeps the camera at least 1.5 units above the terrain beneath it.
            if (transform.position.y < groundHeight + 1.5f)
            {
                camPos = transform.position;
                camPos.y = groundHeight + 1.5f;
                transform.position = camPos;
            }
            
            //Look at a position specified by the lookAt vector added to the targets Vector
            lookatTarget.x = transform.position.x + lookAt.x + lookAtFix.x * distance + lookAtFixHeight.x * heightDifference;
            // y and z start from the car, but x comes from the camera's own position; distance and
            // heightDifference shift the point through lookAtFix and lookAtFixHeight.
            lookatTarget.y = targetTransform.position.y + lookAt.y + lookAtFix.y * distance + lookAtFixHeight.y * heightDifference;
            lookatTarget.z = targetTransform.position.z + lookAt.z + lookAtFix.z * distance + lookAtFixHeight.z * heightDifference;
            transform.LookAt(lookatTarget);
        }
    }
	
	private float getTerrainHeight(float x, float z){
		RaycastHit[] hits = null;
		Vector3 origin = new Vector3(x, 2000, z);
		Vector3 direction = Vector3.up;
		direction.y = -1;
		// Casts down from a height of 2000 over 4000 units. The hits are sorted by distance and the
		// last, lowest one is used as the ground, and -2000 is returned when nothing is hit.
		hits = Physics.RaycastAll(origin,direction,4000, ~(1 << LayerMask.NameToLayer("WaterLevel")));
		Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		if(hits.Length > 0) return hits[hits.Length - 1].point.y;
		return -2000;
	}
}

[Serializable]
public class CameraZMover : MonoBehaviour {
	bool isTriggered;
	public CameraMain cam;
	public float zAdd;
	public CameraZMover() { isTriggered = false; }
	public void OnTriggerEnter(Collider other) 
	{			
		// Fires once: the first chassis entry sets the camera's extra z offset, which FixedUpdate
		// adds only in view 0.
		if(!other.name.StartsWith("CarChass"))return;
		if(isTriggered)return;
		isTriggered = true;
		cam.posAdd.z = zAdd;
	}
}
//EXPLOSION WHEN PASSING//
[Serializable]
public class ExplosionTrigger : MonoBehaviour {
	public bool isTriggered;
	public Transform explosion;
	public ExplosionTrigger() { isTriggered = false; }
	
	public void OnTriggerEnter(Collider other) 
	{
        // The first chassis entry spawns the explosion at this trigger and plays this object's
        // audio; isTriggered is public and serialized, so setting it beforehand disables the
        // trigger.
        if(!other.name.StartsWith("CarChass"))return;
        if (isTriggered)return;
        isTriggered = true;
        Instantiate(explosion, transform.position, transform.rotation);
        transform.audio.Play();
	}
}
