/*
 * Drives the player-controlled rabbit in a Unity 2D side-scroller. Update reads input and timers
 * each frame and sets request flags, and FixedUpdate applies the running force and carries out
 * queued jumps on the physics step. A stall countdown (notMovedTimer) runs while the rabbit is
 * grounded and barely moving. As it drops, the rabbit slows and its expression changes through the
 * Emotions component, and at zero an automatic jump back is allowed. Power-ups are stocked by the
 * Activate* methods, spent by the Do* methods and ended by countdowns in CheckPowerUpsValid.
 * Running only begins after startGame has been called and the next Update has started the
 * soundtrack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour {
	public bool DEBUG;
	public string goctrlName = "CtrlButtonsR";
	public float happiness = 100f;
	public float rabbitSpeed = 2f;
	public SpriteRenderer foodEatingSprite;
	public SpriteRenderer foodEatingSpriteLeft;
	/// <summary>
	/// Width and height of the yellow line OnDrawGizmos draws from a point 6 units left of and 2.3
	/// units above the rabbit; gameplay code here does not read it.
	/// </summary>
	public Vector2 obstacleNearByLength = new Vector2 (25, 10);
	public AudioClip magicballCollectingSound;
	public AudioClip elixirCollectingSound;
	public AudioClip milkCollectingSound;
	public AudioClip[] startCollectingSound;
	public AudioClip[] moanSound;
	public AudioClip backJumpSound;
	public AudioClip doNothingSound;
	public AudioClip reachedGoalSound;
	public AudioClip[] enterBigProblemSound;
	public AudioClip leaveBigProblemSound;
	public AudioClip missedStarSound;
	public AudioClip[] soundtrack;
	public AudioClip levelStartSound;
	public AudioClip levelEndSound;

	/// <summary>
	/// Holds the last force Jump applied; Start copies the initial 280 into baseJumpForce, and each
	/// Jump recomputes this from that base.
	/// </summary>
	private float jumpForce = 280f;
	/// <summary>
	/// Position at the end of the previous FixedUpdate; its x difference to the current position
	/// gives movedDistance.
	/// </summary>
	private Vector3 lastPos;
	public bool isMoving = true;
	public bool isMovingForward = true;
	/// <summary>
	/// Absolute x travel during one physics step; anything below 0.1 counts as standing still for
	/// the stall and tutorial-card countdowns.
	/// </summary>
	public float movedDistance = 0f;
	public AudioClip[] jumpSound;
	/// <summary>
	/// Two counters that Update zeroes once 0.8 s have passed without a collision.
	/// </summary>
	private int[] massiveCollisionData = new int[2]; 
	/// <summary>
	/// Scales rabbitSpeed in the FixedUpdate force: 0 before the start, BASESPEEDMULTIPLIER (5)
	/// while running, SPEEDWALLCRACKER (6) while the wall cracker lasts.
	/// </summary>
	private float speedMultiplier = 1f;
	/// <summary>
	/// While true, FixedUpdate treats tiny drift at very low speed as no movement; it is cleared
	/// once a jump back has been carried out.
	/// </summary>
	private bool forceMovideDistanceZero = true;
	/// <summary>
	/// Lets a moan play only once per hit; Update sets it back to true 1 s after the last
	/// falling-object hit.
	/// </summary>
	private bool canPlayMoanSounds = true;
	/// <summary>
	/// FixedUpdate sets this false once notMovedTimer falls below 4, so doStairStep can only push
	/// during roughly the first second of a stall.
	/// </summary>
	private bool canDoStairStep = true; 
	private const float SPEEDWALLCRACKER = 6f;
	/// <summary>
	/// Stays 1 normally, is raised to 50 by the wall cracker and set to 32 by DoPowerUpPoo; the
	/// expiry code in CheckPowerUpsValid brings it back down.
	/// </summary>
	public float destructionMultiplier = 1f;
	public Texture2D bombIcon;
	public GUIStyle customGuiStyle;
	public GUIStyle gbbStartStyle;
	public GUIStyle gbbTalkStyle;
	public Rigidbody2D bombPrefab;
	public Rigidbody2D milkPrefab;
	public Rigidbody2D elixirPrefab;
	private Rigidbody2D bomb;
	public Emotions emotions;

	public bool isLevelEditorMode;
	public bool isLevelEditorRunPHY;
	public bool isLevelEditorMoveObjects;

	private int powerupConsumed = 0;
	private int foodConsumed = 0;
	private int bombsConsumed = 0;
	private int pooConsumed = 0;
	private int elixirConsumed = 0;
	/// <summary>
	/// Rises with food, stars and some power-ups, and is passed to emotions.changeWeight every
	/// frame; resetConsumed zeroes it.
	/// </summary>
	private int fatCounter = 0;

	private bool isGrounded = false;
	private bool hasJumped = false; 
	private bool jumpButtonPressed = false;
	private bool jumpBackButtonPressed = false;
	public float baseSpeed;
	public float baseJumpForce;
	private float lastCollisionTime;
	//last time a falling object collided with the rabbit
	private float lastFallingObjectsTime;

	private int backJumpCounter = 0;
	private bool stopProtectAnimation = false;
	public bool isGameStart = false;
	private int collectedStars = 0;
	/// <summary>
	/// Set by headHit and cleared by Update 1 s later; while true, ApplyEmotionsBasedOnHappiness
	/// shows the KO face and skips all speed changes.
	/// </summary>
	private bool isObjectFallingOnRabbit = false;

	/// <summary>
	/// Added to the forward force regardless of rabbitSpeed, so a nonzero value keeps pushing even
	/// while the rabbit stands still.
	/// </summary>
	public float speedForceConst=0f;
	private const float TIMERREGAINPOWER= 3f;
	private const float TIMERTUTORIALCARDNOTMOVED = 8f;
	public bool hasReachedGoal = false;
	public bool isJumpBackOnMissedStar = false;
	public bool isNormalJumpBack = false;
	public float jumpTimer;
	public float wallcrackTimer;
	public float TIMERJUMPHIGHER = 10f;
	public float TIMERFART = 3f;
	public float TIMERWALLCRACKER = 20f;
	public float TIMERFUNSTUFF = 8f;
	public float fartTimer;
	/// <summary>
	/// Accumulates seconds while allowJumpback is true; at TIMERREGAINPOWER (3 s) RegainPower
	/// queues a jump back and sets it back to zero.
	/// </summary>
	private float regaintimer;
	/// <summary>
	/// Stall countdown starting at NOTMOVEDTIMER (5); ApplyEmotionsBasedOnHappiness reads it to
	/// pick the face and speed.
	/// </summary>
	private float notMovedTimer;
	private float tutorialCardNotMovedTimer;
	private bool resetMovedTimer = false;
	/// <summary>
	/// Set when the stall countdown reaches zero, when a star was missed, or by the jump-back
	/// button; while true, FixedUpdate stops updating movedDistance, and the queued jump back
	/// clears it.
	/// </summary>
	private bool allowJumpback = false;
	/// <summary>
	/// Jump requests are raised in Update and consumed in FixedUpdate, so the jump force is applied
	/// on a physics step.
	/// </summary>
	private bool JumpOnFixedUpdate = false;
	private bool JumpbackOnFixedUpdate = false;
	private const float NOTMOVEDTIMER = 5f;
	private const float HAPPINESSLEVEL1 = 100f;
	private const float HAPPINESSLEVEL2 = 60f;
	private const float HAPPINESSLEVEL3 = 30f;
	private const float HAPPINESSTOREGAINPOWER = 10f;
	private const float HAPPINESSAFTERREGAIN = 25f;
	private const float BASESPEEDMULTIPLIER = 5f;
	private bool isStartButtonPressed = false;
	public bool holdsBomb = false;
	public bool hasReachedChasm = false;
	public bool isDead = false;
	private float levelStartTime;
	public float levelRunTime;
	private bool doNothingAnimation = false;
	private bool forceStop = false;
	private GameObject fartCloud;
	/// <summary>
	/// Counts down only while no fun animation plays; at zero the looping idle stand animation
	/// starts.
	/// </summary>
	private float doFunStuffWhenNothingToDoTimer ;
	private bool isElixirAnimation = false;
	private bool isMilkAnimation = false;

	//powerups
	public bool canBomb = false;
	public bool canJumpHigher = false;
	public bool canCrackWalls = false;
	public bool canFart = false; 
	/// <summary>
	/// The exact amount the wall cracker added, so expiry can subtract it. Example: multiplier 1 →
	/// adds 49 → 50; on expiry 50 − 49 = 1.
	/// </summary>
	private float addedDestrucionAmount;
	/// <summary>
	/// Enables the idle and touch reactions shown before the game starts.
	/// </summary>
	public bool ZOOMOUTANDFUNSTUFF =true;

	/*---------------Stuff that allows rabbit to be funny ---------------------*/
	//Void as SayWelcomeRoutine can not return a value, a routine can, so Coroutines are used here
	private IEnumerator SayWelcomeText(){

		// Stops the looping idle stand and restarts the idle countdown before reacting, so the
		// reaction does not overlap the idle loop.
		stopDoNothing(); 
		if(!emotions.isFunStuffAnimation()){
			RandomFunEngine rfe = GetComponent<RandomFunEngine>();
			RandomSoundStruct rs= rfe.getSound();
			// Random.Range with ints excludes the upper bound, so clip is a valid index;
			// animations that read fixed indices 0 to 2 need that many clips in their entry.
			int clip = UnityEngine.Random.Range (0, rs.sounds.Length);

			// The talk animation is put on layer 0 at weight 0.3 to blend over the body animation,
			// and the coroutine waits for the clip's length before stopping it.
			if(rs.animationName =="talk"){
				GetComponent<AudioSource> ().PlayOneShot (rs.sounds [clip]);
				GetComponent<Animation>()["talk"].layer = 0;
				GetComponent<Animation>().Play ("talk");
				GetComponent<Animation>()["talk"].weight = 0.3F;
				yield return new WaitForSeconds (rs.sounds [clip].length);
				GetComponent<Animation>().Stop ("talk");
			}
			if(rs.animationName =="eatHamburger"){
				emotions.eatHamburger(rs.sounds[0],rs.sounds[1]);
			}
			if(rs.animationName =="naughty"){
				emotions.naughty(rs.sounds[0]);
			}
			if(rs.animationName =="eatChocolate"){
				emotions.eatChocolate(rs.sounds[0],rs.sounds[1]);
			}
			if(rs.animationName =="drinkMilk"){
				emotions.drinkMilk2(rs.sounds[0],rs.sounds[1],rs.sounds[2]);
			}
			if(rs.animationName =="blablazunge"){
				// blabla receives a one-based number next to the clip, so clip 0 is passed as 1.
				emotions.blabla(rs.sounds[clip],clip+1);
			}
			
			if(rs.animationName =="hi5"){
				emotions.hi5(rs.sounds[clip]);
			}
			if(rs.animationName =="lookaround3t"){
				emotions.lookAround3times(rs.sounds[clip]);
			}
			if(rs.animationName =="lookaround7t"){
				emotions.lookAround7times(rs.sounds[clip]);
			}
			if(rs.animationName =="laughing"){
				GetComponent<AudioSource> ().PlayOneShot (rs.sounds [clip]);
				GetComponent<Animation>()["laughing"].layer = 0;
				GetComponent<Animation>().Play ("laughing");
				GetComponent<Animation>()["laughing"].weight = 0.3F;
				yield return new WaitForSeconds (rs.sounds [clip].length);
				GetComponent<Animation>().Stop ("laughing");
			}
		}
	}
	//Void as SayWelcomeRoutine returns nothing, a routine can, so Coroutines are used here
	private IEnumerator RandomTouchStuff(){

		stopDoNothing(); 
		if(!emotions.isFunStuffAnimation()){
			RandomFunEngine rfe = GetComponent<RandomFunEngine>();
			// Same pattern as SayWelcomeText, but the entry comes from the touch set of
			// RandomFunEngine.
			RandomSoundStruct rs= rfe.getTouchSound();
			int clip = UnityEngine.Random.Range (0, rs.sounds.Length);
			
			if(rs.animationName =="laughing"){
				GetComponent<AudioSource> ().PlayOneShot (rs.sounds [clip]);
				GetComponent<Animation>()["laughing"].layer = 0;
				GetComponent<Animation>().Play ("laughing");
				GetComponent<Animation>()["laughing"].weight = 0.3F;
				yield return new WaitForSeconds (rs.sounds [clip].length);
				GetComponent<Animation>().Stop ("laughing");
			}
			
			if(rs.animationName =="twinkle"){
				emotions.twinkle(rs.sounds[clip]);
			}
			if(rs.animationName =="angry"){
				emotions.angry(rs.sounds[clip]);
			}
			if(rs.animationName =="ahh"){
				emotions.ahh(rs.sounds[clip]);
			}
			if(rs.animationName =="ohh"){
				emotions.ohh(rs.sounds[clip]);
			}
			if(rs.animationName =="talk"){
				GetComponent<AudioSource> ().PlayOneShot (rs.sounds [clip]);
				GetComponent<Animation>()["talk"].layer = 0;
				GetComponent<Animation>().Play ("talk");
				GetComponent<Animation>()["talk"].weight = 0.3F;
				yield return new WaitForSeconds (rs.sounds [clip].length);
				GetComponent<Animation>().Stop ("talk");
			}
		}
	}
	private IEnumerator RandomTouchStuffAtForceStop(){

		stopDoNothing();
		if(!emotions.isFunStuffAnimation()){
			RandomFunEngine rfe = GetComponent<RandomFunEngine>();
			RandomSoundStruct rs= rfe.getTouchAtForceStopSound();
			int clip = UnityEngine.Random.Range (0, rs.sounds.Length);
			
			// Resets the face and ears first, because while forceStop is set Update skips
			// ApplyEmotionsBasedOnHappiness.
			emotions.LookFriendly();
			emotions.earWind();
			if(rs.animationName =="laughing"){
				GetComponent<AudioSource> ().PlayOneShot (rs.sounds [clip]);
				GetComponent<Animation>()["laughing"].layer = 0;
				GetComponent<Animation>().Play ("laughing");
				GetComponent<Animation>()["laughing"].weight = 0.3F;
				yield return new WaitForSeconds (rs.sounds [clip].length);
				GetComponent<Animation>().Stop ("laughing");
			}			
			if(rs.animationName =="twinkle"){
				emotions.twinkle(rs.sounds[clip]);
			}
			if(rs.animationName =="angry"){
				emotions.angry(rs.sounds[clip]);
			}
			if(rs.animationName =="ahh"){
				emotions.ahh(rs.sounds[clip]);
			}
			if(rs.animationName =="ohh"){
				emotions.ohh(rs.sounds[clip]);
			}
			if(rs.animationName =="naughty"){
				emotions.naughty(rs.sounds[0]);
			}
			if(rs.animationName =="blablazunge"){
				emotions.blabla(rs.sounds[clip],clip+1);
			}
			if(rs.animationName =="lookaround3t"){
				emotions.lookAround3times(rs.sounds[clip]);
			}
			if(rs.animationName =="talk"){
				GetComponent<AudioSource> ().PlayOneShot (rs.sounds [clip]);
				GetComponent<Animation>()["talk"].layer = 0;
				GetComponent<Animation>().Play ("talk");
				GetComponent<Animation>()["talk"].weight = 0.3F;
				yield return new WaitForSeconds (rs.sounds [clip].length);
				GetComponent<Animation>().Stop ("talk");
			}
		}
	}
	/*-----------------------------------------------------------*/

	void Awake() {
		Application.targetFrameRate = 60; //Ensure to lock the frame rate. This applies to all game play circumstances unless we us a lock.
	}

	// Use this for initialization
	void Start () {
		// Activates theme 0 at the start of every level.
		gameObject.GetComponent<ThemeSwitcher>().activateTheme(0);


		emotions = GetComponent<Emotions>();
		// The configured speed is kept as baseSpeed and the rabbit starts at rest; startRunning
		// restores baseSpeed.
		baseSpeed = rabbitSpeed;
		rabbitSpeed = 0f;
		lastPos = transform.position;
		
		baseJumpForce = jumpForce;

		// In the level-editor modes, time scale and volume are left as the editor set them.
		if(!isLevelEditorMode && !isLevelEditorRunPHY){
			Time.timeScale = 1;
			GetComponent<AudioSource> ().volume = 1;
		}
		GetComponent<MenuGUI>().showMenu = false;

		// With the multiplier at 0, FixedUpdate pushes only by speedForceConst until Update starts
		// the game and sets it to 5.
		speedMultiplier = 0f; 

		notMovedTimer = NOTMOVEDTIMER;
		tutorialCardNotMovedTimer = TIMERTUTORIALCARDNOTMOVED;
		doFunStuffWhenNothingToDoTimer =TIMERFUNSTUFF;

		// Requires an object named FartCloud in the scene; its emission stays off until
		// DoPowerUpPoo.
		fartCloud = GameObject.Find ("FartCloud");
		fartCloud.GetComponent<ParticleSystem>().enableEmission = false;   


	}

	/// <summary>
	/// Without an argument, it freezes the rabbit in forceStop and sets the idle countdown to 1 s
	/// so the stand loop soon starts; with true, it waits for the current fun animation and then
	/// resumes running. talkAnimationRoutine calls the true form after a talk.
	/// </summary>
	public void StopAndTalk(bool continuteWalk=false){

		if (continuteWalk){
				StartCoroutine(continueStopAndWalk());
		}
		else{
			doFunStuffWhenNothingToDoTimer = 1;
			forceStop= true;
			rabbitSpeed = 0;
		}
	}

	private IEnumerator continueStopAndWalk() {
		// Polls every 0.1 s, so running resumes at most about 0.1 s after the fun animation ends.
		while(emotions.isFunStuffAnimation()){
			yield return new WaitForSeconds (0.1f);
		}
		startRunning();
		forceStop = false;
	}

	public void reachedGoal () {

		// The second AudioSource carries the soundtrack that Update starts, so it is silenced
		// before the end jingle.
		GetComponents<AudioSource>()[1].Stop();
		GetComponent<AudioSource> ().PlayOneShot (levelEndSound);
		hasReachedGoal = true;
		levelRunTime = Time.time - levelStartTime;
		// GameObject.Find only returns active objects, so the canvas is hidden only when it is
		// showing.
		if((GameObject.Find("GameOverCanvas"))){
			GameObject.Find("GameOverCanvas").SetActive(false);
		}
	}
	/// <summary>
	/// With consume true, the item is banked as pooConsumed and adds weight, to be spent later by
	/// DoPowerUpPoo or DoPowerUpHighJump. Without it, higher jumps are active for TIMERJUMPHIGHER
	/// seconds.
	/// </summary>
	public void ActivatePowerUpJumpHigher(bool consume = false) {
		//stomach is full, no room for more food, so powerup throw away
		if (consume) {
			pooConsumed++;
			fatCounter++;
		} else {
			canJumpHigher = true;
			jumpTimer = TIMERJUMPHIGHER;
		}
	}
	public void ActivatePowerUpFart(){
		powerupConsumed++;
		pooConsumed++;
		fatCounter++;
	}
	public void sayCollectingElemenText(int mod){
		AudioClip sound = null;
		// mod selects the clip: 0 magic ball, 1 elixir, 2 milk, 3 the first start clip.
		switch (mod) {
		case 0:sound = magicballCollectingSound;break;
		case 1:sound = elixirCollectingSound;break;
		case 2:sound = milkCollectingSound;break;
		case 3:sound = startCollectingSound[0];break;
		}
		StartCoroutine (talkAnimationRoutine (sound));
	}
	public void ActivatePowerUpBomb() {
		canBomb = true;
		bombsConsumed++;
	}

	public void ActivatePowerUpWallCracker(bool consume = false) {
		Debug.Log("CC");
		if (consume) {
			//stomach is full, no room for more food, so powerup throw away
			// or power up has already been activated and gathered in excess
			elixirConsumed++;
		} else {
			// Only the first activation adds to the multiplier; a repeat while active just
			// restarts the 20 s timer, so the boost is never added twice.
			if(!canCrackWalls){
				canCrackWalls = true;
				addedDestrucionAmount = 50-destructionMultiplier;
				destructionMultiplier += addedDestrucionAmount;
			}
			wallcrackTimer = TIMERWALLCRACKER;
			speedMultiplier = SPEEDWALLCRACKER;
			ParticleEffectsHelper.Instance.headElixirParticle(true);
		}
	}
	void FixedUpdate() {
		var desiredSpeed = new Vector2(0,0);
		// Force per physics step is speedMultiplier × rabbitSpeed + speedForceConst, e.g. 5 × 2 +
		// 0 = 10 while running at the base speed of 2.
		desiredSpeed.x = speedMultiplier * rabbitSpeed + speedForceConst;
		GetComponent<Rigidbody2D>().AddForce(desiredSpeed, ForceMode2D.Force);
		
		// A queued jump back is handled before a normal jump; it uses 1.6 times the jump force
		// upward and the same amount backward.
		if (JumpbackOnFixedUpdate) {
			allowJumpback = false;
			JumpbackOnFixedUpdate = false;
			Jump (1.6f, true);
			forceMovideDistanceZero = false;
		}
		if (JumpOnFixedUpdate) {
			JumpOnFixedUpdate = false;
			Jump ();
		}
		
		// While a jump back is pending, movedDistance is frozen, so the stall countdown keeps its
		// state.
		if (!allowJumpback) {
			float rabbitMovedDistance = lastPos.x - transform.position.x;
			movedDistance = Mathf.Abs (rabbitMovedDistance);

			//what´s below is to avoid the JumpbackConfirmationDialog popping up when Rabbit is too slow (of his starting routine for example) or comes to a standstill by himself (typically if he stuck on top of a not destroyed 3+ box tower)
			if(rabbitSpeed <= 0.2f && movedDistance > 0.02f && movedDistance < 0.1f && forceMovideDistanceZero){
				movedDistance = 0f;
			}
			if(resetMovedTimer){
				movedDistance = 3f;
			}

		}

		// Example: after 1.2 s of stalling, notMovedTimer is 3.8 < 4, so stair steps stop.
		if (notMovedTimer < (NOTMOVEDTIMER -1)) {
			canDoStairStep = false;
		} else {
			canDoStairStep = true;
		}
		lastPos = transform.position;
	}

	public bool IsInvisible() {
		
		// In the level editor the rabbit is never treated as off screen, so it is never destroyed
		// this way.
		if (isLevelEditorMode) {
			return false;
		}
		
		// The test point lies 10 units behind the rabbit; it counts as invisible once that point
		// is right of the viewport (x > 1) or below it (y < 0).
		Vector3 point = transform.position;
		// needed to get precalculated destroy on invisible
		point.x -= 10;
		Vector3 viewPos = Camera.main.WorldToViewportPoint(point);
		if (viewPos.x > 1 || viewPos.y < 0) {
			return true;
		}
		else
			return false;
	}

	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown ("escape") && !isLevelEditorMode) {
			togglePause ();
		}
		//start the game once the start button has been pressed
		if (!isGameStart && isStartButtonPressed) {

			// The Soundtrack preference is used as a direct index only for editor levels
			// (currentWorld < 0).
			int soundtrackMode = PlayerPrefs.GetInt("Soundtrack", 0);

			int tCur = PlayerPrefs.GetInt("SoundtrackCurated", 0);
			float volT = PlayerPrefs.GetFloat("SountrackVolume", 1);
			// The curated rotation plays soundtrack 0, 1, 2, 8 in turn; the saved index steps
			// 0→1→2→3→0. Example: saved 3 plays soundtrack[8] and stores 0.
			int[] idsT = {0,1,2,8};
			LevelGoal levelGoal = GameObject.Find ("levelGoal").GetComponent<LevelGoal> ();
			if(levelGoal.currentWorld ==0){
				// World 0 plays its music at 70% of the saved volume.
				volT=volT*0.7f;
			}
			// World 1 from level 13 on always uses soundtrack[3] and leaves the rotation counter
			// unchanged.
			// An editor level plays the soundtrack chosen in the editor.
			if(levelGoal.currentWorld < 0){
				GetComponents<AudioSource>()[1].clip = soundtrack[soundtrackMode];
			}else if(levelGoal.currentWorld ==1 && 
			   levelGoal.currentLevel>=13){
				GetComponents<AudioSource>()[1].clip = soundtrack[3];
			}else{
				GetComponents<AudioSource>()[1].clip = soundtrack[idsT[tCur]];
				tCur = tCur+1;
				if(tCur>3){
					tCur = 0;
				}
				PlayerPrefs.SetInt ("SoundtrackCurated",tCur);
			}

			GetComponents<AudioSource>()[1].Play();
			GetComponents<AudioSource>()[1].volume = volT;
			
			// startRunning restores the walking speed, and the multiplier of 5 makes FixedUpdate
			// actually drive the rabbit.
			startRunning ();
			speedMultiplier = BASESPEEDMULTIPLIER;
			isGameStart = true;
			levelStartTime = Time.time;
			if (DEBUG) {
				bombsConsumed = 99;
			}
		}

		// Before the start, while not paused and outside the editor, the rabbit is held still but
		// reacts to touches and starts the idle loop.
		if (!isGameStart && Time.timeScale > 0 && !isLevelEditorMode && !isLevelEditorRunPHY) {
			if(ZOOMOUTANDFUNSTUFF){
				rabbitSpeed = 0f;
				if(isRabbitTouched()){
					StartCoroutine(RandomTouchStuff());
				}
				//Rabbit does nothing at start if he is insterested in "fun saying" stuff
				if(doFunStuffWhenNothingToDoTimer <= 0f && !doNothingAnimation && !emotions.isFunStuffAnimation()){
					GetComponent<Animation>()["stand"].layer = 6;
					GetComponent<Animation>().Play("stand");
					GetComponent<Animation>()["stand"].weight = 0.9F;
					GetComponent<AudioSource>().clip = doNothingSound;
					GetComponent<AudioSource>().Play();
					GetComponent<AudioSource>().loop = true;
					doNothingAnimation = true;
				}
				
				if(!emotions.isFunStuffAnimation()){
					doFunStuffWhenNothingToDoTimer-=Time.deltaTime;
				}
			}
		} else {
			// While force-stopped, any click, touch or Jump press starts a reaction unless a talk
			// is already playing.
			if (forceStop) {
				rabbitSpeed = 0f;

				if(!GetComponent<Animation>().IsPlaying("talk")){
					if(canPlayRandomTouchSound()){
						StartCoroutine(RandomTouchStuffAtForceStop());
					}					
					if(doFunStuffWhenNothingToDoTimer <= 0f && !doNothingAnimation && !emotions.isFunStuffAnimation()){
						GetComponent<Animation>()["stand"].layer = 6;
						GetComponent<Animation>().Play("stand");
						GetComponent<Animation>()["stand"].weight = 0.9F;
						GetComponent<AudioSource>().clip = doNothingSound;
						GetComponent<AudioSource>().Play();
						GetComponent<AudioSource>().loop = true;
						doNothingAnimation = true;
					}
					if(!emotions.isFunStuffAnimation()){
						doFunStuffWhenNothingToDoTimer-=Time.deltaTime;
					}
				}
			}
			//destroyed when invisible in case of missed star or straight run
			if (IsInvisible () && !GetComponent<AudioSource>().isPlaying) {
				Destroy (gameObject);
			}
		}

		//destroyed when invisible in case of end of level reached or dead
		if (isDead && IsInvisible () && !GetComponent<AudioSource>().isPlaying) {
			Destroy (gameObject);
		}

		holdBomb ();

		//move background behind rabbit
		if(!hasReachedGoal && !isDead){
			// The hill planes follow the rabbit's height: y = 3 + 0.22 × rabbit y, capped at 5.
			// Example: rabbit y 10 gives 5.2, clamped to 5.
			GameObject[] hillPlanes = { GameObject.Find ("hillPlane"), GameObject.Find ("hillPlane2") };
			foreach( GameObject hillPlane in hillPlanes){
				if(hillPlane){
					Vector3 newHillPlanePosition = hillPlane.transform.position;
					float correlationFactor = 0.22f;
					//move it slowly up as rabbit moves
					newHillPlanePosition.y = 3+transform.position.y*correlationFactor;
					//don't get to high on top
					if(newHillPlanePosition.y> 5) newHillPlanePosition.y = 5f;
					hillPlane.transform.position = newHillPlanePosition;
				}
			}
		}
		
		emotions.normalWeight ();

		CheckMoveDirection ();
		CheckToRegainPower ();
		// After 0.8 s without a block collision, the defend pose set in OnCollisionEnter2D gives
		// way to running again.
		if (isMoving && (Time.time - lastCollisionTime > 0.8) && stopProtectAnimation) {
			emotions.run();
			GetComponent<Animation>().Stop("defend");
			stopProtectAnimation = false;
		}
		//if collision has got longer than 0.8 sec, consider as reset
		if (Time.time - lastCollisionTime > 0.8) {
			massiveCollisionData[0] = 0; 
			massiveCollisionData[1] = 0;	
		} 
		if (Time.time - lastFallingObjectsTime > 1) {
			isObjectFallingOnRabbit = false;
			//after 1 sec allow playing moan sounds again
			canPlayMoanSounds = true;
		}

		applyHappiness ();
		// Only a request is stored here; FixedUpdate performs the jump, and only when grounded.
		if (isJumpInput () && isGameStart && !forceStop && isGrounded) {
			JumpOnFixedUpdate = true;
		}

		CheckPowerUpsValid ();
		checkIfJumpBackPossible ();

		if (!doNothingAnimation && !forceStop) {// force stop animations apply emotions will be done in random touch part of code
			ApplyEmotionsBasedOnHappiness ();
		}
		ApplyEmotionsBasedSpeed ();
		applyBodyWeight ();
		
		//adjust run speed based on speed
		GetComponent<Animation>()["run"].speed = 3.5f*rabbitSpeed;
		GetComponent<Animation>()["defend"].speed = 2.5f*rabbitSpeed;
		
		//small timer to allow response before start moving
		if (resetMovedTimer && notMovedTimer<(NOTMOVEDTIMER +2.5)) {
			notMovedTimer = NOTMOVEDTIMER;	
			forceMovideDistanceZero = true;
		}
	
		// While farting, a lift of (3, 10) relative to the rabbit's rotation is added every
		// rendered frame rather than every physics step.
		if (canFart) {
			GetComponent<Rigidbody2D>().AddRelativeForce (new Vector2 (3,10), ForceMode2D.Force);
		}
	}
	/*----------------------------------------
 * action for touch on screen
 * ---------------------------------------*/
	private void startRunning(){

		stopDoNothing();

		Input.ResetInputAxes ();//reset to please ´hitting the* button before game starts.

		//then proceed
		rabbitSpeed = baseSpeed;
		
		GetComponent<Animation>().Play("run");

		emotions.earWind();
	}

	private void stopDoNothing () {
		// The idle state is only undone if the stand animation is playing, but the countdown is
		// restarted in every case.
		if(GetComponent<Animation>().IsPlaying("stand")){
			doNothingAnimation = false;
			GetComponent<AudioSource>().Stop ();
			GetComponent<AudioSource>().loop = false;
			GetComponent<Animation>().Stop("stand");
			emotions.revertBendForward();
		}

		//start with doing fun stuff in some seconds
		doFunStuffWhenNothingToDoTimer = TIMERFUNSTUFF;
		if(forceStop){
			//doing something on touch
			doFunStuffWhenNothingToDoTimer = 1f;
		}
	}

	public void consumeFood () {
		foodConsumed ++;
		fatCounter++;
	}
	public void collectStar () {
		collectedStars ++;
		fatCounter++;
	}
	public int getCollectedStars(){
		return collectedStars;
	}

	public void doRabbitFunAtStart(){
		StartCoroutine(SayWelcomeText());
	}

	public void startGame () {
		isStartButtonPressed = true;
	}
	public void togglePause () {
		// Requires a PauseCanvas with an Animator. Time scale 0 halts physics, scaled timers and
		// WaitForSeconds until the next toggle.
		Animator pauseCanvasAnimator = GameObject.Find ("PauseCanvas").GetComponent<Animator> ();
		if (Time.timeScale > 0) {
			Time.timeScale = 0;
			pauseCanvasAnimator.SetTrigger ("slideIN");

		} else {
			Time.timeScale = 1;
			pauseCanvasAnimator.SetTrigger ("slideOUT");
		}

	}

	public void playEnterBigProblemSound () {
		// Picks one of the enterBigProblemSound clips at random.
		int clip = UnityEngine.Random.Range (0, enterBigProblemSound.Length);
		StartCoroutine (talkAnimationRoutine (enterBigProblemSound[clip]));
	}

	public void playLeaveBigProblemSound () {
		StartCoroutine (talkAnimationRoutine (leaveBigProblemSound));
	}

	public void talkAudio(AudioClip sound) {
		StartCoroutine(talkAnimationRoutine(sound));
	}
	public IEnumerator talkAnimationRoutine (AudioClip sound, bool continueStopTalk = false) {
		// The KO look is stopped first, and talk runs on layer 3. Its WaitForSeconds uses scaled
		// time, so a pause delays the end of the talk.
		GetComponent<Animation>().Stop("lookKO");
		GetComponent<AudioSource> ().PlayOneShot (sound);
		GetComponent<Animation>()["talk"].layer = 3;
		GetComponent<Animation>().Play ("talk");
		GetComponent<Animation>()["talk"].weight = 0.3F;
		yield return new WaitForSeconds (sound.length);
		GetComponent<Animation>().Stop ("talk");
		if (continueStopTalk) StopAndTalk (true);
	}


	/*----------------------------------------
 * Touch based events for the rabbit
 * ---------------------------------------*/
	private bool isRabbitTouched(){

		bool mouseClick = false;
		bool fingerTouchDown = false;
		bool rabbitIsTouched= false;
		
		Vector3 mousePosition  = Vector3.zero;
		
		//touch or mouse down detection, single mouse click and touches only
		if (Input.GetMouseButtonDown (0)) {
			mouseClick = true;
			mousePosition = Input.mousePosition;
		}
		// A first finger touch that has just begun replaces the mouse position, so touch wins when
		// both occur in the same frame.
		if (Input.touchCount > 0) 
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				fingerTouchDown = true;
				mousePosition.x = Input.GetTouch (0).position.x;
				mousePosition.y = Input.GetTouch (0).position.y;
				mousePosition.z=0;
			} 
		
		if (mouseClick || fingerTouchDown) {
			Vector3 mouseInWorldCoords = Camera.main.ScreenToWorldPoint (mousePosition);
			
			// A raycast with zero direction only tests the collider under the point; it counts
			// only if that collider is named "rabbit".
			RaycastHit2D hit2D = Physics2D.Raycast (mouseInWorldCoords, Vector2.zero);
			//check if we actually hit the object, holding middle or not
			if(hit2D.collider != null && hit2D.collider.name == "rabbit"){
				rabbitIsTouched= true;
			}		
		}
		return rabbitIsTouched;
	}
	private bool canPlayRandomTouchSound(){
		bool mouseClick = false;
		bool fingerTouchDown = false;
		
		
		//touch or mouse down detection, single mouse click and touches only
		if (Input.GetMouseButtonDown (0)) {
			mouseClick = true;
		}
		if (Input.touchCount > 0) 
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				fingerTouchDown = true;
			} 
		
		// Unlike isRabbitTouched, any click, touch or Jump press anywhere counts, with no hit
		// test.
		if (mouseClick || fingerTouchDown || Input.GetButtonDown ("Jump")) {
			return true;
		}
		return false;
	}
	
	public void headHit () {
		isObjectFallingOnRabbit = true;
		lastFallingObjectsTime = Time.time;
	}

	public void groundHit (Collider2D other) {
		// The landing logic runs only on the first ground contact after a Jump; later contacts
		// just keep isGrounded true.
		if (!isGrounded && hasJumped) {
			// do ground hit lost stuff
			if(jumpBackButtonPressed){
				resetMovedTimer = true;
				jumpBackButtonPressed= false;
			}

			Vector2 particlePosition = new Vector2(transform.position.x-7, transform.position.y-2);
			// Stone surfaces use dust style 0 and all others style 1, spawned 7 units behind and 2
			// below the rabbit.
			if(other.tag == "stone"){
				ParticleEffectsHelper.Instance.jumpDown(particlePosition,0);
			}else{
				ParticleEffectsHelper.Instance.jumpDown(particlePosition,1);
			}

			hasJumped = false;
			// After a missed-star jump back, the detector is told that the jump has finished.
			if (isJumpBackOnMissedStar) {
				GetComponent<StarOverjumpDetector>().didFinishJump();
				isJumpBackOnMissedStar = false;
			}
			if (resetMovedTimer) {
				notMovedTimer = NOTMOVEDTIMER;
				resetMovedTimer = false;
			}

		}
		isGrounded = true;
		GetComponent<Animation>().Stop("jump");
	}
	//bottom center hit detector
	public void doStairStep () {
		var desiredSpeed = new Vector2(0,0);
		desiredSpeed.x = 1;
		desiredSpeed.y = 25;
		// A small (1, 25) push helps the rabbit up a step, but only while notMovedTimer is in [4,
		// 5), i.e. during the first second of a stall.
		if (notMovedTimer < NOTMOVEDTIMER  && canDoStairStep) {
			GetComponent<Rigidbody2D>().AddForce(desiredSpeed, ForceMode2D.Force);
		}
	}
	
	public void resetGroundHit () {
		isGrounded = false;
	}
	
	/*----------------------------------------
 * Animations & Stuff based on Happiness
 * ---------------------------------------*/
	private void ApplyEmotionsBasedOnHappiness () {

		//when falling object hit the rabbit face
		if (isObjectFallingOnRabbit) {
			// A random moan plays once per hit (canPlayMoanSounds), and the early return leaves
			// speed untouched while the KO face shows.
			int clip = UnityEngine.Random.Range (0, moanSound.Length);
			emotions.LookKO();
			if (canPlayMoanSounds) {
				GetComponent<AudioSource> ().PlayOneShot (moanSound[clip]);
			}
			canPlayMoanSounds=false;
			return;

		}else{
			GetComponent<Animation>().Stop("lookKO");
		}


		// Thresholds on the stall countdown, assuming a base speed of 2: 5 gives a friendly face;
		// (2.5, 4] a first angry face; (1.5, 2.5] half speed (1); ≤ 1.5 a fifth (0.4); ≤ 0.1 gives
		// 0.1. Between 4 and 5 nothing changes.
		if (notMovedTimer >= NOTMOVEDTIMER) {
			emotions.LookFriendly();
			emotions.earWind();
		}
		if (notMovedTimer <=4 && notMovedTimer > 2.5){
			emotions.GetEngry1();
		}
		if (notMovedTimer <=2.5 && notMovedTimer > 1.5){
			rabbitSpeed = baseSpeed/2;
			emotions.GetEngry2();
			emotions.earBentover();
		}
		if (notMovedTimer <= 1.5) {
			rabbitSpeed = baseSpeed/5;
			emotions.earHanging();
		}
		if (notMovedTimer <= .1) {
			rabbitSpeed = 0.1f;
		}

		// Full speed comes back only after the countdown has been reset, the rabbit is not sliding
		// backward and it is grounded.
		if (notMovedTimer >= NOTMOVEDTIMER && isMovingForward == true && isGrounded) {
			rabbitSpeed = baseSpeed;
		}
		if (canFart) {
			emotions.earCurly();
			emotions.LookRainbowBig();
		}
	}
	private void ApplyEmotionsBasedSpeed () {
		if (!isMoving || !isGameStart) {
			//no running no fun
			return;
		}
		// Speed as a percentage of baseSpeed: 100 or more bends forward and 40 or less straightens
		// up; values in between keep the current pose. Example: half speed (50) keeps the pose, a
		// fifth (20) straightens.
		float rabbitSpeedPercent = Mathf.Abs((rabbitSpeed/baseSpeed)*HAPPINESSLEVEL1);
		if (rabbitSpeedPercent >= HAPPINESSLEVEL1) {
			emotions.bendForward();
		}else if (rabbitSpeedPercent <= 40) {
			emotions.revertBendForward();
		}
	}

	private void applyBodyWeight () {
		emotions.changeWeight (fatCounter);
	}
	public void resetConsumed () {
		fatCounter = 0;
	}
	//called after elixir bowl has been thrown
	public void onElixirThrown () {
		isElixirAnimation = false;
	}
	//called after milkplack has touchdown
	public void onMilkThrown () {
		isMilkAnimation = false;
	}
	private void CheckPowerUpsValid () {
		//if time has passed in, terminate powerup state
		if (jumpTimer > 0) {
			jumpTimer -= Time.deltaTime;
			if (jumpTimer <= 0) {
				canJumpHigher = false;
			}
		}
		if (wallcrackTimer > 0) {
			wallcrackTimer -= Time.deltaTime;
			if (wallcrackTimer <= 0) {
				canCrackWalls = false;

				// Removes only the wall-cracker share and clamps at 1. Example: poo set 32 during
				// the effect → 32 − 49 = −17 → 1.
				destructionMultiplier -= addedDestrucionAmount;
				Debug.Log("DMUlt: "+destructionMultiplier);
				if(destructionMultiplier < 1){
					destructionMultiplier = 1;
				}
				speedMultiplier = BASESPEEDMULTIPLIER;
				ParticleEffectsHelper.Instance.headElixirParticle(false);
			}
		}

		//fart timer
		if (fartTimer > 0) {
			fartTimer -= Time.deltaTime;
			if (fartTimer <= 0) { //turn off fart cloud animation and all parameters
				// The fart end sets destruction straight to 1, which also cancels a wall-cracker
				// boost still running.
				destructionMultiplier = 1;
				canFart = false;
				GetComponent<Animation>().Stop ("pooFly");
				fartCloud.GetComponent<ParticleSystem>().loop = false;
				fartCloud.GetComponent<ParticleSystem>().enableEmission = false; 
				emotions.LookRainbowSmall();
			}
		}

	}

	private void CheckMoveDirection () {
		// Only a nonzero rabbitSpeed counts as moving; while stopped, isMovingForward keeps its
		// last value.
		if (Mathf.Abs (rabbitSpeed) > 0) {
			isMoving = true;
		} else {
			isMoving = false;
		}
		if (isMoving) {
			// Only a backward velocity beyond −5 counts as moving backward, so small backward
			// drift still counts as forward.
			if (GetComponent<Rigidbody2D>().velocity.x < -5) {
				isMovingForward = false;
			} else {
				isMovingForward = true;
			}
		}
	}

	private void CheckToRegainPower () {
		if (allowJumpback) {
			regaintimer += Time.deltaTime;
			// Example: 5 s of stalling allows a jump back, and 3 s later RegainPower queues it,
			// about 8 s in total.
			if (regaintimer >= TIMERREGAINPOWER) {
				RegainPower ();
			}
		}
	}

	private void RegainPower () {
		if (allowJumpback) {
			JumpbackOnFixedUpdate = true;
			// happiness is set to HAPPINESSAFTERREGAIN (25) when the automatic jump back is
			// queued.
			happiness = HAPPINESSAFTERREGAIN;
		}
		regaintimer = 0f;
	}
	
	public void jumpBackIfStarMissed (GameObject star) {
		StartCoroutine (jumpBackIfStarMissedRoutine (star));
	}
	private IEnumerator jumpBackIfStarMissedRoutine (GameObject star) {
		StarOverjumpDetector starOverjumpDetector = GetComponent<StarOverjumpDetector>();
		// Polls every 0.01 s until the rabbit lands, so the check uses its grounded position.
		while (!isGrounded) {
			yield return new WaitForSeconds (0.01f);
		}
		GameObject.Find ("TutorialCard_MissedStar").GetComponent<TutorialCard> ().showCard ();
		// The card shows on every call, but the jump back is prepared only if the star still
		// exists and lies in the overjump region. The countdown of 5 − 4.1 = 0.9 puts the rabbit
		// in the slow, ears-hanging state, and CheckToRegainPower fires the jump back 3 s later.
		if (star != null && starOverjumpDetector.isInOverjumpRegion (star.transform.position)) {
			StartCoroutine (talkAnimationRoutine (missedStarSound));
			notMovedTimer = NOTMOVEDTIMER -4.1f;
			movedDistance = 0;
			allowJumpback = true;
			isJumpBackOnMissedStar = true;
		}
	}
	private void Jump (float jumpFactor = 1f, bool jumpBack = false) {
		if (!jumpBack) {
			int clip = UnityEngine.Random.Range(0, jumpSound.Length);
			GetComponent<AudioSource> ().PlayOneShot (jumpSound[clip]);
		} else {
			GetComponent<AudioSource> ().PlayOneShot (backJumpSound);
		}

		Vector2 particlePosition = new Vector2(transform.position.x-7, transform.position.y-2);

		emotions.jumpface();
		if (canJumpHigher) {
			GameObject.Find ("groundedDetector").GetComponent<GroundHitDectector>().showJumpParticle();
			// The high-jump power-up doubles the base force and ignores jumpFactor, so back jumps
			// also use 560 instead of 1.6 × 280 = 448.
			jumpForce = baseJumpForce*2f;
		} else {
			jumpForce = baseJumpForce * jumpFactor;
		}
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce), ForceMode2D.Force);
		float jumpBackValue;
		if (jumpBack) {
			jumpBackValue = -jumpForce;
		} else {
			jumpBackValue = 0;
		}
		// Back jumps push backward with the same magnitude as the upward force; normal jumps add
		// nothing sideways.
		GetComponent<Rigidbody2D>().AddForce(new Vector2(jumpBackValue, 0), ForceMode2D.Force);
		if(jumpBack){
			destroyObjectsOnJumpBack();
		}
		// Marks the rabbit as airborne, so the next groundHit runs the landing logic.
		isGrounded = false;
		hasJumped = true;
	}
	

	private void holdBomb () {
		
		// Requires this exact hierarchy path to the rabbit's right hand.
		GameObject rightHand = GameObject.Find("rabbit/body_complete/upper_body/arm_right/hand_right_open");

		// Takes one bomb from stock into the hand. The bomb is a sleeping trigger, so it neither
		// falls nor collides while held.
		if (!holdsBomb && bombsConsumed > 0) {
			holdsBomb = true;
			canBomb = true;
			bombsConsumed--;
			bomb = Instantiate(bombPrefab, rightHand.transform.position, Quaternion.identity);
			bomb.GetComponent<Collider2D>().isTrigger = true;
			bomb.Sleep();
						
			emotions.holdBomb();
		}
		// Every frame the held bomb is pinned 1.5 units ahead of the hand at z 12 and put back to
		// sleep.
		if (canBomb && bomb != null) {
			Vector3 handPosition = rightHand.transform.position;
			handPosition.x += 1.5f;
			handPosition.z = 12;
			bomb.transform.position = handPosition;
			bomb.Sleep();
		}
	}


	public void DoPowerUpBomb () {
		if (canBomb) {
			// Activates the MagicBall script only on the tagged object that is the held bomb.
			GameObject[] magicBalls = GameObject.FindGameObjectsWithTag("magicball");
			foreach(GameObject magicBall in magicBalls){
				if(magicBall.Equals(bomb.gameObject)){
					MagicBall script = magicBall.GetComponent<MagicBall>();
					script.activate();
				}
			}

			// Throws the bomb with force (18, 20) and makes its collider solid; if stock remains,
			// holdBomb spawns the next bomb on the next frame.
			bomb.AddForce (new Vector2(18,20), ForceMode2D.Force);
			emotions.stopHoldBomb();
			bomb.GetComponent<Collider2D>().isTrigger = false;
			canBomb = false;
			holdsBomb = false;	
			emotions.stopHoldBomb();
		}
	}
	public void DoPowerUpWallCracker () {
		// Only spends one elixir and starts the drink animation.
		if (elixirConsumed > 0) {
			elixirConsumed--;
			isElixirAnimation = true; 
			emotions.drinkElixir();
		}
	}

	public void DoPowerUpPoo () {
		if (pooConsumed > 0 && !isDead) {
			canFart = true;
			destructionMultiplier = 32f;
			emotions.pooFly();
			// Toggling the object restarts its particle system before emission is turned on for
			// TIMERFART seconds.
			fartCloud.SetActive(false);
			fartCloud.SetActive(true);
			fartCloud.GetComponent<ParticleSystem>().loop = true;
			fartCloud.GetComponent<ParticleSystem>().enableEmission = true; 
			fartTimer = TIMERFART;
			emotions.weightlossAnimation();
					
			pooConsumed--;
		}
	}
	public void DoPowerUpHighJump(){
		// Draws from the same pooConsumed stock as DoPowerUpPoo and enables higher jumps for
		// TIMERJUMPHIGHER seconds.
		if (pooConsumed > 0 && !isDead) {
			isMilkAnimation = true;
			canJumpHigher = true;
			jumpTimer = TIMERJUMPHIGHER;			
			emotions.drinkMilk();
			pooConsumed--;
		}
	}

	/*----------------------------------------
 * Collision based events for the rabbit
 * ---------------------------------------*/
	
	void OnCollisionEnter2D (Collision2D other) {
		// Every collision stamps the time; for wood, glass or stone with the first contact within
		// 7 units of the rabbit's pivot, the defend pose starts and Update ends it 0.8 s after
		// contact stops.
		lastCollisionTime = Time.time;
		if (other.gameObject.tag == "wood" || other.gameObject.tag == "glass" || other.gameObject.tag == "stone") {	
			checkMassiveCollision ();
			float distance = Vector2.Distance (other.contacts [0].point, transform.position);
			if (distance < 7) {
				stopProtectAnimation = true;
				emotions.protect();
			}
		}
	}
	void OnCollisionExit2D (Collision2D collision) {
		if (collision.gameObject.tag == "wood" || collision.gameObject.tag == "glass" || collision.gameObject.tag == "stone") {	
			checkMassiveCollision ();
		}
	}
	void OnCollisionStay2D (Collision2D collision) {
		if (collision.gameObject.tag == "wood" || collision.gameObject.tag == "glass" || collision.gameObject.tag == "stone") {	
			// Continued contact keeps refreshing the timestamp, so the defend pose lasts as long
			// as the push.
			lastCollisionTime = Time.time;
			checkMassiveCollision ();
		}
	}

	/*----------------------------------------
 * Behavioral Stuff
 * ---------------------------------------*/

	private void checkIfJumpBackPossible () {
		if (isGameStart && isGrounded) {
			// Any physics step of 0.1 units or more restores the full 5 s. Example: 5 s of frames
			// below 0.1 reach 0 and allow a jump back.
			if (movedDistance < 0.1f) {
				notMovedTimer -= Time.deltaTime;
			} else {
				notMovedTimer = NOTMOVEDTIMER;
			}
			if (notMovedTimer <= 0) {
				allowJumpback = true;
			}
			checkIfShowTutorialCardAutoJumpback ();
		}
	}
	
	public void buttonJumpBack () {
		// Allowed only when the rabbit stands on the ground after landing and before the chasm. It
		// sets the same 0.9 s countdown as a missed star and queues an immediate jump back.
		if (!hasJumped && isGrounded && !hasReachedChasm) {
			notMovedTimer = NOTMOVEDTIMER -4.1f;
			movedDistance = 0;
			allowJumpback = true;
			JumpbackOnFixedUpdate = true;
			// groundHit reads this flag on landing and clears it.
			jumpBackButtonPressed = true;
			GameObject.Find ("HUDCanvas").GetComponent<HUD> ().jumpBackNotify();
		}
	}

	public void buttonJump () {
		if (!hasReachedChasm) {
			// Consumed by isJumpInput; near the chasm presses are ignored.
			jumpButtonPressed = true;
		}
	}
	private void checkIfShowTutorialCardAutoJumpback () {
		// After 8 s of stalling the card shows and the countdown restarts, so the card repeats
		// every 8 s while the rabbit stays stuck.
		if (movedDistance < 0.1f && isGameStart) {
			tutorialCardNotMovedTimer -= Time.deltaTime;
		} else {
			//reset
			tutorialCardNotMovedTimer = TIMERTUTORIALCARDNOTMOVED;
		}
		if (tutorialCardNotMovedTimer <= 0) {
			GameObject.Find ("TutorialCard_AutoJumpback").GetComponent<TutorialCard> ().showCard ();
			//reset
			tutorialCardNotMovedTimer = TIMERTUTORIALCARDNOTMOVED;
		}
	}
	private void destroyObjectsOnJumpBack () {
		Vector2 pointA, pointB;
		//calculate point under rabbit -> no restructions by specs
		pointA = new Vector2(transform.position.x - 10f, transform.position.y - 2);
		pointB = new Vector2(pointA.x + 6, pointA.y + 4);
		Collider2D[] colliders = Physics2D.OverlapAreaAll(pointA, pointB);
		foreach (Collider2D nearbyObject in colliders) {
			if (nearbyObject.tag == "wood") {
				nearbyObject.GetComponent<Wood>().destroyOneLevel();
			}
			if (nearbyObject.tag == "stone") {
				nearbyObject.GetComponent<Stone>().destroyOneLevel();
			}
			if (nearbyObject.tag == "specialStructure") {
				// Special structures are told apart by substrings of their object names.
				if (nearbyObject.name.Contains("barrel")) {
					nearbyObject.GetComponent<Barrel>().destroyOneLevel();
				}
				if (nearbyObject.name.Contains("box")) {
					nearbyObject.GetComponent<Box>().destroyOneLevel();
				}
				if (nearbyObject.name.Contains("pillar")) {
					nearbyObject.GetComponent<Pillar>().destroyOneLevel();
				}
			}
		}
	}

	private void applyHappiness () {
		if (canCrackWalls) {
			return;
		}
	}



	private bool isJumpInput () {
		
		EventSystem eventSystem = EventSystem.current;
		string currentButton = string.Empty;
		
		//to ensure controll buttons on the bottom, do not triggers jump events
		if (Time.timeScale < 1 || forceStop) {
			return false;
		}
		if (eventSystem.currentSelectedGameObject) {
			currentButton = eventSystem.currentSelectedGameObject.name;
		}
		//space is jump
		if(Input.GetButtonDown("Jump")){
			return true;
		}
		if (jumpButtonPressed) {
			jumpButtonPressed = false;
			return true;
		} else if (Input.GetMouseButtonDown(0) && currentButton != "MagicBallButton" && currentButton != "PauseButton") {
			return true;
		}
		return false;
	}

	private void checkMassiveCollision () {
	}


	private void findObstaclesNearby () {
		List <Vector3> obstaclePositions = new List<Vector3> ();
		Vector2 pointA;
		pointA.x = transform.position.x - 6;
		pointA.y = transform.position.y + 2.3f;
		Collider2D[] colliders = Physics2D.OverlapAreaAll (pointA, new Vector2 (pointA.x + 25, pointA.y + 30));
		foreach (Collider2D nearbyObject in colliders) {
			if (nearbyObject.tag == "wood" || nearbyObject.tag == "glass" || nearbyObject.tag == "stone") {
				obstaclePositions.Add (nearbyObject.transform.position);
			}
		}
		CameraMovement cameraMovement = Camera.main.GetComponent<CameraMovement> ();
		cameraMovement.zoomOutToAllUnseenObstacles (obstaclePositions.ToArray ());
	}

	
	void OnGUI () {
		// The HUD is refreshed on each GUI event, and only in scenes that have the magic-ball
		// button.
		if (!GameObject.Find ("MagicBallButton")) {
			return;
		}
		
		Button powerUpBtn = GameObject.Find ("MagicBallButton").GetComponent<Button>();
		Text powerUpTxt = GameObject.Find ("MagicBallText").GetComponent<Text>();
		
		Button powerUpPoo = GameObject.Find ("PooButton").GetComponent<Button>();
		Text powerUpTxtPoo = GameObject.Find ("PooText").GetComponent<Text>();
		
		Button powerUpElixir = GameObject.Find ("ElixirButton").GetComponent<Button>();
		Text powerUpTxtElixir = GameObject.Find ("ElixirText").GetComponent<Text>();
		if (canBomb || bombsConsumed > 0) {
			powerUpBtn.interactable = true;
			powerUpTxt.enabled = true;
			// bombsConsumed drops when a bomb goes into the hand, so adding 1 includes the bomb
			// being held.
			powerUpTxt.text = (bombsConsumed+1).ToString();
		} else {
			powerUpBtn.interactable = false;
			powerUpTxt.enabled = false;
		}
		if (pooConsumed > 0) {
			powerUpPoo.interactable = true;
			powerUpTxtPoo.enabled = true;
			powerUpTxtPoo.text = pooConsumed.ToString();
		} else {
			powerUpPoo.interactable = false;
			powerUpTxtPoo.enabled = false;
		}
		if (elixirConsumed > 0) {
			powerUpElixir.interactable = true;
			powerUpTxtElixir.enabled = true;
			powerUpTxtElixir.text = elixirConsumed.ToString();
		} else {
			powerUpElixir.interactable = false;
			powerUpTxtElixir.enabled = false;
		}
	}

	/// <summary>
	/// Editor-only lines: the first follows obstacleNearByLength, the second runs from 7 units
	/// behind and 1 above the rabbit to a point 8 units further on and 1.8 lower.
	/// </summary>
	void OnDrawGizmos () {
		Gizmos.color = Color.yellow;
		Vector3 pointA;
		pointA.x = transform.position.x - 6;
		pointA.y = transform.position.y + 2.3f;
		pointA.z = 1;

		Gizmos.DrawLine (pointA, new Vector3 (pointA.x + obstacleNearByLength [0], pointA.y + obstacleNearByLength [1], pointA.z)); 
		Vector2 pointC;
		Vector2 pointD;
		pointC = new Vector2(transform.position.x - 7, transform.position.y + 1f);
		pointD = new Vector2(pointC.x + 8, pointC.y - 1.8f);
		Gizmos.DrawLine(pointC, pointD); 
	}
}
