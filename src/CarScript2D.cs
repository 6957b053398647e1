using UnityEngine;

/// <summary>
/// The player's truck, driven along its right axis in the x-y plane. GameScript spawns it and
/// hands it the game state, the checkpoints and the water level.
/// </summary>
[System.Serializable]
public class CarScript2D : MonoBehaviour {
	public GameObject gameState;
	public int playerId = 0;
	public CheckPoints checkPoints;
	public float waterLevel = 0;
	public Skidmarks skidmarks;
	public ParticleEmitter waterBR;
	public ParticleEmitter dustBR;
	public ParticleEmitter dirtBR;
	public FlameTrail flameTrail;

	public float motorForce = 20;
	public float nitroForce = 15;
	/// <summary>
	/// Nitro burns out at this rate per second once the key is let go.
	/// </summary>
	public float nitroFade = 5;
	public float maxSpeed = 30;
	/// <summary>
	/// steerTorque tilts the truck; CarScriptTires sets it to steerVelo when the wheels leave the
	/// ground, and it is set back on landing.
	/// </summary>
	public float steerTorque = 3;
	public float steerVelo = 6;
	public float minRPM = 1000;
	public float maxRPM = 6000;

	public float motor = 0;
	public bool braking = false;
	public float nitroValue = 0;
	public float carspeed = 0;
	public float engineRPM = 0;
	public bool onGroundFR, onGroundFL, onGroundBR, onGroundBL;
	public int lastSkidMarkBR = -1;
	public int lastSkidMarkBL = -1;
	public bool isPlayerReseting = false;
	/// <summary>
	/// How far along x the last jump carried, from the last wheel leaving the ground to landing.
	/// </summary>
	public float longJumpDistance = 0;

	private float groundSteerTorque;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Transform checkPoint;
	private Transform checkPointLast;
	private bool inAir = false;
	private float jumpStartX;
	private bool isOver = false;

	public void Start () {
		skidmarks = (Skidmarks) FindObjectOfType(typeof(Skidmarks));
		groundSteerTorque = steerTorque;
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public void FixedUpdate () {
		bool onGround = onGroundFR || onGroundFL || onGroundBR || onGroundBL;
		if (onGround)
			steerTorque = groundSteerTorque;
		if (!onGround && !inAir) {
			inAir = true;
			jumpStartX = transform.position.x;
		} else if (onGround && inAir) {
			inAir = false;
			longJumpDistance = Mathf.Abs(transform.position.x - jumpStartX);
		}

		carspeed = rigidbody.velocity.magnitude;
		engineRPM = Mathf.Clamp(minRPM + carspeed / maxSpeed * (maxRPM - minRPM), minRPM, maxRPM);

		GameStateScript state = getGameState();
		if (state.isInStartCountdown() || state.isPaused() || isOver)
			return;

		float vertical = Input.GetAxis("Vertical");
		motor = Mathf.Max(0, vertical);
		braking = vertical < 0;
		if (onGround && carspeed < maxSpeed)
			rigidbody.AddForce(transform.right * (vertical * motorForce));

		if (Input.GetKey(KeyCode.LeftShift))
			nitroValue = 1;
		if (nitroValue > 0) {
			rigidbody.AddForce(transform.right * (nitroValue * nitroForce));
			nitroValue = Mathf.Max(0, nitroValue - nitroFade * Time.fixedDeltaTime);
		}

		rigidbody.AddTorque(new Vector3(0, 0, -Input.GetAxis("Horizontal") * steerTorque));

		// The side view keeps the truck in the x-y plane, turning only about z.
		Vector3 velocity = rigidbody.velocity;
		velocity.z = 0;
		rigidbody.velocity = velocity;
		Vector3 spin = rigidbody.angularVelocity;
		spin.x = 0;
		spin.y = 0;
		rigidbody.angularVelocity = spin;
	}

	public void Update () {
		// Stays set through the physics step after a reset, while the truck is carried back.
		isPlayerReseting = false;
		if (Input.GetKeyDown(KeyCode.R) && !isOver && !getGameState().isPaused())
			resetCar();
		flameTrail.emit = nitroValue > 0;
	}

	/// <summary>
	/// Puts the truck back at the last checkpoint passed, or at the start when the lap was just
	/// begun, and restores the level's bodies.
	/// </summary>
	public void resetCar () {
		int isFirst = checkPoints.tryReset();
		if (isFirst == 1 || checkPointLast == null)
			transform.position = startPosition;
		else
			transform.position = checkPointLast.position;
		transform.rotation = startRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		isPlayerReseting = true;
		getGameState().resetObjects(isFirst);
	}

	public void setCheckPoint (Transform obj) {
		if (obj == checkPoint)
			return;
		checkPointLast = checkPoint;
		checkPoint = obj;
	}

	public void enableLights (bool to) {
		foreach (Light light in GetComponentsInChildren(typeof(Light)))
			light.enabled = to;
	}

	/// <summary>
	/// Returns 0 while laps remain; else adds the result and ends the run, 1 with a medal and 2
	/// without.
	/// </summary>
	public int raceEnd (int lap, float time) {
		GameStateScript state = getGameState();
		if (lap < state.lapAmount)
			return 0;
		state.addResult(time, true);
		int result = 2;
		if (GameStateScript.main.playerPlace < 4)
			result = 1;
		gameOver(result);
		return result;
	}

	/// <summary>
	/// Ends the run and shows the result screen; later calls do nothing.
	/// </summary>
	public void gameOver (int reason) {
		if (isOver)
			return;
		isOver = true;
		motor = 0;
		braking = false;
		nitroValue = 0;
		getGameState().setInResultScreen(true);
	}

	private GameStateScript getGameState () {
		return (GameStateScript) gameState.GetComponent("GameStateScript");
	}
}
