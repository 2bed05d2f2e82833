/*
 * Drives a traffic vehicle with simple force-based physics fed by TSTrafficAI events. The AI calls
 * OnAIUpdate and UpdateCarSpeed through delegates hooked up in Start. Those store steering,
 * throttle, brake and speed in fields, and the UpdateCar coroutine reads them every 0.05 s to push
 * the rigidbody. SuperSimplePhysicsUpdate then recomputes engineForce and impulse for the next
 * tick. About once a second the coroutine measures the distance to the player car and switches
 * between a Close mode, with wheels, lights, shadows and sensor active, and a cheaper Far mode.
 * Trucks may carry a randomly chosen trailer, which is rebuilt on later enables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using LostPolygon.SwiftShadows;


public partial class TSSimpleCar2 : MonoBehaviour {
	public bool IsTruck, carCanCrash, activeShadow;
	public GameObject[] containers;
	public GameObject turnLeftLight, turnRightLight, brakeLigths;
	public Transform CoM;
	public Transform[] frontWheels, rearWheels;
	public string[] tColor;
	public Color[] colors;
	public float EngineTorque, carGrip, brakeTorque, turnSpeed, maxSpeedToTurn, maxAcceleration, minSpdForCrash, timeStepFactor;
	public float deltaTime = 0.05f;
	public bool hasTrailer;
	public GameObject trailer;
	/// <summary>
	/// Shared 0.2 s wait between indicator toggles, built once in the static constructor.
	/// </summary>
	static WaitForSeconds waitforseconds;
	/// <summary>
	/// Tick length of UpdateCar; it matches the default deltaTime of 0.05 used to scale forces.
	/// </summary>
	WaitForSeconds shortWait = new WaitForSeconds(0.05f);
	TSTrafficAI trafficAI;
	Transform myTransform, player;
	Rigidbody body;
	Init init;
	Transform[] trailerWheels;
	GameObject turnLeftLightTraier, turnRightLightTraier;
	/// <summary>
	/// isFarSet and isCloseSet guard Far and Close so each mode's changes run once per switch;
	/// isFar stays true while the car is distant.
	/// </summary>
	bool isTsSet, isFar, isFarSet, isCloseSet, crashed, upSideDown;
	/// <summary>
	/// enabledTimes counts OnEnable calls; second counts UpdateCar ticks toward the next distance
	/// check.
	/// </summary>
	int enabledTimes, second;
	float steering, _throttle, brake, _steer, speed, lastSpeed, myAccel, mySpeed, slideSpeed, actualGrip, rotation;
	Vector3 engineForce, impulse, velo, tempVec, flatVelo, dir, flatDir, localspeed, rotationAmount;

	static TSSimpleCar2 ()
	{
		waitforseconds = new WaitForSeconds (0.2f);
	}
	
	void Awake ()
	{
		trafficAI = GetComponent<TSTrafficAI>();
		trafficAI.IsTruck = IsTruck;
		
		if (IsTruck)
		{
			// A float Random.Range over 0..5 exceeds 0.3 about 94% of the time, so most trucks get
			// a trailer.
			hasTrailer = Random.Range (0f, 5f) > 0.3f;
			
			if (hasTrailer)
				SetTrailer ();
		}
		
		myTransform = transform;
		
		body = GetComponent<Rigidbody>();
		
		// Init on the main camera supplies the sky state that Close uses for night lights; Close
		// checks that it exists.
		init = Camera.main.GetComponent<Init>();
	}
	
	void Start()
	{
		if (trafficAI != null) 
		{
			trafficAI.OnUpdateAI += OnAIUpdate;
			trafficAI.UpdateCarSpeed += UpdateCarSpeed;
			trafficAI.OnTurnLeft += OnTurnLeft;
			trafficAI.OnTurnRight += OnTurnRight;
		}
		
		if (turnLeftLight != null) 
		{
			turnLeftLight.SetActive(false);
		}
		if (turnRightLight != null) 
		{
			turnRightLight.SetActive(false);
		}
		
		// Lowers the centre of mass to y = -2. OnEnable runs before Start on first activation, so
		// this value wins at first; later enables use CoM.localPosition unchanged.
		body.centerOfMass = new Vector3(CoM.localPosition.x, -2f, CoM.localPosition.z);
		
		// The player sensor goes to layer 12 and stays off until Close turns it on.
		transform.Find ("Player Sensor").gameObject.layer = 12;
		transform.Find ("Player Sensor").gameObject.SetActive (false);
		
		
		UpdateTS ();
		
		// The trailer transform is passed so the AI's size and reference points can take the whole
		// rig into account.
		if (!hasTrailer)
			trafficAI.SetCarSizeAndReferencePoints (false, null);
		else
			trafficAI.SetCarSizeAndReferencePoints (true, trailer.transform);
	}
	
	public void UpdateTS()
	{
		// Finds the player car used for distance checks in UpdateCar; isTsSet holds back that
		// loop's physics until this has run.
		player = FindObjectOfType<RCC_CarControllerV3>().transform;
		
		if (hasTrailer)
		{
			turnLeftLightTraier = trailer.transform.Find ("Lights/Signal/SignalLeft").gameObject;
			turnRightLightTraier = trailer.transform.Find ("Lights/Signal/SignalRight").gameObject;
		}
		
		isTsSet = true;
	}
	
	private void SetTrailer ()
	{
		// The trailer is a child of the truck at a fixed offset, so it follows the truck and
		// UpdateCar only turns its local yaw.
		trailer = Instantiate (containers [Random.Range (0, containers.Length)], transform);
		trailer.transform.localPosition = new Vector3 (0f, 0.95f, -2.2f);
		// Every child of the Wheel node is collected for RotateVisualWheels.
		trailerWheels = new Transform[trailer.transform.Find ("Wheel").childCount];
		
		int i = 0;
		foreach (Transform wheel in trailer.transform.Find("Wheel"))
		{
			trailerWheels[i] = wheel;
			i++;
		}
		
		if (isFar)
		{
			trailer.transform.Find ("Shadow").GetComponent<SwiftShadow> ().enabled = false;
			trailer.transform.Find ("Wheel").gameObject.SetActive (false);
		}
		
		// Low quality keeps the mobile shader and any other setting uses Standard. Shaders are set
		// on sharedMaterial, so every object sharing those materials changes too.
		string shaderT = "Mobile/Diffuse";
		
		if (Prefs.Quality != "Low")
		{
			shaderT = "Standard";
		}
		
		trailer.transform.Find ("Chassis").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find (shaderT);
		
		if (trailer.transform.Find ("Chassis").childCount > 0)
		{
			foreach (Transform chassis in trailer.transform.Find ("Chassis").transform)
			{
				if (chassis.GetComponent<MeshRenderer>())
				{
					chassis.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find (shaderT);
				}
			}
		}
	}
	
	bool blinking;
	void OnEnable()
	{
		// enabledTimes is incremented after this check, so the trailer is replaced only from the
		// third enable onward; counts 0 and 1 skip it.
		if (hasTrailer && enabledTimes > 1)
		{
			Destroy (trailer.gameObject);
			SetTrailer ();
			UpdateTS ();
			trafficAI.SetCarSizeAndReferencePoints (true, trailer.transform);
		}
		enabledTimes++;
		if (CoM != null)
			body.centerOfMass = CoM.localPosition;
		
		// Re-enabling clears a crash so UpdateCar drives the car again.
		crashed = false;
		
		// Trucks always end with Standard; other cars get Legacy Diffuse on Low and Standard
		// otherwise. On trucks, Low also switches specular highlights off and other settings
		// switch them back on.
		string shader = "Legacy Shaders/Diffuse";
		if (IsTruck)
		{
			if (Prefs.Quality == "Low")
			{
				transform.Find ("Chassis").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword ("_SPECULARHIGHLIGHTS_OFF");
				transform.Find ("Chassis").GetComponent<MeshRenderer>().sharedMaterial.SetFloat ("_SpecularHighlights", 0);
			}
			shader = "Standard";
		}
		
		if (Prefs.Quality != "Low")
		{
			shader = "Standard";
			
			if (IsTruck)
			{
				transform.Find ("Chassis").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword ("_SPECULARHIGHLIGHTS_OFF");
				transform.Find ("Chassis").GetComponent<MeshRenderer>().sharedMaterial.SetFloat ("_SpecularHighlights", 1);
			}
		}
		
		if (IsTruck)
		{
			transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find(shader);
			// Random.Range with int bounds returns 0 to 4, so only the first five tColor names are
			// picked.
			transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterial.SetTexture ("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + tColor[Random.Range(0, 5)]) as Texture);
		}
		else
		{
			// Cars use .material, which gives this renderer its own copy, so the random colour
			// below affects only this car.
			transform.Find("Chassis").GetComponent<MeshRenderer>().material.shader = Shader.Find (shader);
		}
		
		if (colors.Length > 0 && !IsTruck)
		{
			transform.Find ("Chassis").GetComponent<MeshRenderer>().material.color = colors[Random.Range(0, colors.Length)];
		}
	
		// OnDisable stops all coroutines, so each enable leaves a single UpdateCar loop running.
		StartCoroutine(UpdateCar());
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}

	
	/// <summary>
	/// Runs every 0.05 s until disabled. Forces are skipped while the car is crashed or upside
	/// down, or before UpdateTS has run, but the drag adjustment below still runs in Close mode.
	/// </summary>
	IEnumerator UpdateCar()
	{
		while(true)
		{
			if (isTsSet && !crashed && !upSideDown)
			{
				// After the first check, second counts 1 to 20 between checks, so the distance
				// test runs every 20 ticks, about once a second; 120 units is the close/far
				// boundary.
				if (second == 20)
				{
					Vector3 val = player.position - transform.position;
					
					if (val.magnitude < 120)
					{
						Close ();
					}
					else
					{
						Far ();
					}
					second = 0;
				}
				second = second + 1;
				
				// Engine force is applied only below a flat speed of 40.
				if (mySpeed < 40)
					body.AddForce (engineForce * deltaTime * timeStepFactor);
				
				// Yaw is turned directly by turnSpeed times steering, but only above
				// maxSpeedToTurn.
				if (mySpeed > maxSpeedToTurn)
				{
					body.MoveRotation (body.rotation * Quaternion.Euler (new Vector3 (0, turnSpeed * steering, 0)));
					
					if (hasTrailer)
					{
						// Trailer yaw eases toward an angle opposite the steer that shrinks with
						// speed. Speed is capped at 20, so at speed 10 the target is -(1 - 10/25)
						// * 90 = -54 times steering, and at 20 or more it is -18 times steering.
						// With deltaTime 0.05 it moves 20% of the way each tick.
						_steer = Mathf.Lerp (_steer, - ((1 - ((speed < 20) ? speed : 20) / 25) * 90f) * steering, deltaTime * 4);
						trailer.transform.localRotation = Quaternion.Euler (0, _steer, 0);
					}
				}
				
				if (!isFar)
				{
					if (brake > 0)
					{
						// Braking force opposes the current velocity and acts at the car's centre
						// at front-wheel height; the zero check avoids normalising a zero vector.
						if (body.velocity.sqrMagnitude > 0)
							body.AddForceAtPosition(-body.velocity.normalized * brakeTorque * brake * deltaTime * timeStepFactor, new Vector3 (myTransform.position.x, frontWheels[0].transform.position.y, myTransform.position.z));
					}
					RotateVisualWheels();
				}
				
				// The deltaTime terms cancel, so the side-grip impulse is always scaled by 0.05.
				body.AddForce(impulse * deltaTime * (0.05f / deltaTime));
				
				// Recomputes engineForce and impulse from the current velocity; they are applied
				// on the next tick.
				SuperSimplePhysicsUpdate(_throttle, steering);
			}
			
			if (!isFar)
			{
				// Drag rises by 0.1 per tick while acceleration exceeds maxAcceleration, otherwise
				// falls by 0.1 while above 0.1, and never stays below speed / 125; at speed 25
				// that floor is 0.2.
				myAccel = (speed - lastSpeed) / deltaTime;
				if (myAccel > maxAcceleration)
				{
					body.drag += 0.1f;
				}
				else if (body.drag > 0.1f)
				{
					body.drag -= 0.1f;
				}
				if (body.drag < speed / 125)
				{
					body.drag = speed / 125;
				}
			}
			lastSpeed = speed;
			
			yield return shortWait;
		}
	}
	
	void OnTurnRight(bool isTurning)
	{
		if (turnRightLight != null)
		{
			if (isTurning)
				StartCoroutine(LightBlinking(turnRightLight, true));
			else
			{
				// blinking is shared by both indicators, so clearing it ends any running
				// LightBlinking loop.
				blinking = false;
				
				turnRightLight.SetActive(false);
				
				if (hasTrailer && turnRightLightTraier)
					turnRightLightTraier.SetActive (false);
			}
		}
	}
	
	void OnTurnLeft(bool isTurning)
	{
		if (turnLeftLight != null)
		{
			if (isTurning)
				StartCoroutine(LightBlinking(turnLeftLight, false));
			else
			{
				blinking = false;
				
				turnLeftLight.SetActive(false);
				
				if (hasTrailer && turnLeftLightTraier)
					turnLeftLightTraier.SetActive (false);
			}
		}
	}
	
	
	/// <summary>
	/// Toggles the light, and the matching trailer light, every 0.2 s while blinking stays true,
	/// then turns the light and both trailer indicators off.
	/// </summary>
	IEnumerator LightBlinking(GameObject blinkingLight, bool isRight)
	{
		blinking = true;
		
		while(blinking)
		{
			if (blinkingLight.activeSelf)
			{
				blinkingLight.SetActive(false);
				
				if (hasTrailer)
				{
					if (isRight && turnRightLightTraier)
						turnRightLightTraier.SetActive (false);
					else if (!isRight && turnLeftLightTraier)
						turnLeftLightTraier.SetActive (false);
				}
			}
			else
			{
				blinkingLight.SetActive(true);
				
				if (hasTrailer)
				{
					if (isRight && turnRightLightTraier)
						turnRightLightTraier.SetActive (true);
					else if (!isRight && turnLeftLightTraier)
						turnLeftLightTraier.SetActive (true);
				}
			}
			
			yield return waitforseconds;
		}
		
		blinkingLight.SetActive(false);
		
		if (hasTrailer)
		{
			if (turnRightLightTraier)
				turnRightLightTraier.SetActive (false);
			if (turnLeftLightTraier)
				turnLeftLightTraier.SetActive (false);
		}
	}
	
	/// <summary>
	/// Enters the cheap distant mode once per transition: it hides wheels and lights, disables
	/// shadows, switches off the player sensor, gives the sensor a fixed box and sets
	/// staticPlayerSensorLenght on the AI.
	/// </summary>
	void Far ()
	{
		if (!isFarSet)
		{
			isFarSet = true;
			isCloseSet = false;
			isFar = true;
			
			if (activeShadow)
				transform.Find ("Shadow").GetComponent<SwiftShadow> ().enabled = false;
			
			transform.Find ("Wheels").gameObject.SetActive (false);
			transform.Find ("Lights").gameObject.SetActive (false);
			
			trafficAI.staticPlayerSensorLenght = true;
			
			transform.Find ("Player Sensor").GetComponent<BoxCollider>().size = new Vector3 (2.85f,1.95f,7f);
			transform.Find ("Player Sensor").GetComponent<BoxCollider>().center = new Vector3 (0f,0.98f,3f);
			
			transform.Find ("Player Sensor").gameObject.SetActive (false);
			
			if (hasTrailer)
			{
				trailer.transform.Find ("Wheel").gameObject.SetActive (false);
				trailer.transform.Find ("Shadow").GetComponent<SwiftShadow> ().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Restores the detailed mode once per transition and, when Init and its sky exist, sets the
	/// night lights on car and trailer to match IsNight.
	/// </summary>
	void Close ()
	{
		if (!isCloseSet)
		{
			isCloseSet = true;
			isFarSet = false;
			isFar = false;
			
			if (activeShadow)
				transform.Find ("Shadow").GetComponent<SwiftShadow> ().enabled = true;
			
			transform.Find ("Wheels").gameObject.SetActive (true);
			transform.Find ("Lights").gameObject.SetActive (true);
			
			transform.Find ("Player Sensor").gameObject.SetActive (true);
			
			trafficAI.staticPlayerSensorLenght = false;
			
			
			if (init && init.sky)
			{
				if (init.sky.IsNight)
				{
					transform.Find ("Lights/Night").gameObject.SetActive (true);
					
					if (hasTrailer)
						trailer.transform.Find ("Lights/Night").gameObject.SetActive (true);
				}
				else
				{
					transform.Find ("Lights/Night").gameObject.SetActive (false);
					
					if (hasTrailer)
						trailer.transform.Find ("Lights/Night").gameObject.SetActive (false);
				}
			}
			
			if (hasTrailer)
			{
				trailer.transform.Find ("Wheel").gameObject.SetActive (true);
				trailer.transform.Find ("Shadow").GetComponent<SwiftShadow> ().enabled = true;
			}
		}
	}
	
	/// <summary>
	/// The brake light is on only when brakeInput equals brakeTorque exactly; any other value turns
	/// it off.
	/// </summary>
	public void BrakeLight(float brakeInput)
	{
		if (brakeLigths != null)
		{
			if (brakeInput != brakeTorque)
				brakeLigths.SetActive(false);
			else
				brakeLigths.SetActive(true);
		}
	}
	
	/// <summary>
	/// Skipped at flat speeds of 1 or less. Front wheels steer up to 55 degrees and take an
	/// accumulated spin angle that grows by mySpeed * 0.05 radians per call; rear and trailer
	/// wheels are rotated by the same step.
	/// </summary>
	void RotateVisualWheels()
	{
		if (mySpeed <= 1) return;
		
		float wheelRotation =  55f * Mathf.Clamp(steering, -1f, 1f);
		
		float angle = mySpeed * 0.05f;
		
		rotation = rotation + angle;
		
		rotationAmount = Vector3.right * angle * Mathf.Rad2Deg;
		
		for (int i = 0; i < frontWheels.Length; i += 1)
			frontWheels[i].localEulerAngles = new Vector3(rotation * Mathf.Rad2Deg, wheelRotation, 0);
		
		for (int i = 0; i < rearWheels.Length; i += 1)
			rearWheels[i].Rotate(rotationAmount);
		
		if (hasTrailer)
		{
			for (int i = 0; i < trailerWheels.Length; i += 1)
				trailerWheels[i].Rotate(rotationAmount);
		}
	}
	
	/// <summary>
	/// Splits the velocity into flat speed and sideways slide. Grip blends from 100 at rest to
	/// carGrip at flat speed 50 or more (t = mySpeed * 0.02, clamped), and impulse pushes against
	/// the slide in proportion to mass, gravity and grip.
	/// </summary>
	void SuperSimplePhysicsUpdate(float throttle, float steering)
	{
		velo = body.velocity;
		
		tempVec = new Vector3(velo.x, 0, velo.z);
		
		flatVelo = tempVec;
		
		dir = myTransform.TransformDirection(Vector3.forward);
		
		tempVec = new Vector3(dir.x, 0, dir.z);
		
		flatDir = Vector3.Normalize(tempVec);
		
		slideSpeed = Vector3.Dot(myTransform.right, flatVelo);
		
		mySpeed =flatVelo.magnitude;
		
		// engineForce points along the flattened forward direction, scaled by throttle and mass.
		engineForce = flatDir * (EngineTorque * 10 * throttle) * body.mass;
		
		actualGrip = Mathf.Lerp(100, carGrip,  mySpeed * 0.02f);
		
		impulse = myTransform.right * (-slideSpeed * body.mass * Mathf.Abs(Physics.gravity.y) * actualGrip);
	}
	
	/// <summary>
	/// Called by the AI. Any non-zero brake force drives the stored brake to 1 after clamping; zero
	/// releases it by 0.05 per call, so a full release takes 20 calls. A crash forces full brake
	/// and zero throttle.
	/// </summary>
	public void OnAIUpdate (float steering, float brake, float throttle, bool isUpSideDown)
	{
		upSideDown = isUpSideDown;
		
		this.steering = steering;
		
		float brakeForce = brakeTorque * brake;
		
		float motorTorque = EngineTorque * throttle;
		if (motorTorque < 0f)
		{
			motorTorque = 0f;
		}
		if (crashed)
		{
			brakeForce = brakeTorque * 1f;
			
			motorTorque = 0f;
			
			throttle = 0f;
			steering = 0f;
		}
		
		_throttle = throttle;
		
		if (brakeForce != 0f)
		{
			this.brake++;
		}
		else
		{
			this.brake -= 0.05f;
		}
		
		this.brake = Mathf.Clamp01(this.brake);
	}
	
	/// <summary>
	/// Local velocity has the same length as world velocity; the value is cached in speed for the
	/// drag and trailer logic and handed back to the AI.
	/// </summary>
	public void UpdateCarSpeed(out float carSpeed)
	{
		localspeed = myTransform.InverseTransformDirection (body.velocity);
		
		speed = carSpeed = localspeed.magnitude;
	}
	
	void OnCollisionEnter (Collision col)
	{
		if (carCanCrash) {
			// Counts as a crash only against layer 8 or objects tagged TrafficCar, World or Props,
			// above minSpdForCrash relative speed and never in Far mode; the flag is copied to the
			// AI.
			if (col.collider.gameObject.layer == 8 || col.collider.tag == "TrafficCar" || col.collider.tag == "World" || col.collider.tag == "Props") {
				if (col.relativeVelocity.magnitude > minSpdForCrash && !isFar) {
					crashed = true;
					
					if (trafficAI != null) {
						trafficAI.crashed = true;
					}
				}
			}
		}
	}
}
