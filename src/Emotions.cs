/*
 * Drives the rabbit character's legacy Animation component and a few of its sprites. Each public
 * method sets up one named clip's layer, wrap mode and weight, then plays it, and stops any clips
 * in the same group that would clash with it (face expressions, ear poses, bending). The checks
 * isEatingOrDrinkAnimation and IsPlaying("holdBomb") keep eating and drinking clips from being cut
 * off, or send them to their "_left" variants. Methods that take AudioClips store them in
 * animationAudio so that playAnimationAudio(index) can play them later. changeWeight and
 * weightloss share the static bodyState and doChangeWeight to swap the body sprite. Start must run
 * before any other method, because each one dereferences rabbit.
 */
using UnityEngine;

public class Emotions : MonoBehaviour {
	/// <summary>
	/// Set once in Start from the object named "rabbit"; every animation method reads this Player's
	/// Animation component, so none of them work until it is resolved.
	/// </summary>
	private Player rabbit;
	/// <summary>
	/// Each fun-stuff method replaces this with a fresh array of the clips it was given, so
	/// playAnimationAudio always indexes the set from the most recent such call.
	/// </summary>
	public AudioClip[] animationAudio;
	/// <summary>
	/// Indexed by bodyState; changeWeight caps the index at 9, so ten sprites cover every
	/// non-negative state it can set, but a negative state is not capped.
	/// </summary>
	public Sprite[] bodyStates;
	public Sprite hamburgerSprite;
	public Sprite chocolateSprite;
	/// <summary>
	/// Static, so it is shared by every Emotions instance: weightloss clears it to lock out
	/// changeWeight, and it is only set again when weight loss reaches state 0.
	/// </summary>
	static bool doChangeWeight=true;
	/// <summary>
	/// Remembers whether the last eat call was for poo; activateFartPowerUp reads it and clears it.
	/// </summary>
	bool eatPoo;
	/// <summary>
	/// Static index of the current body sprite, shared across instances and kept across scene
	/// reloads.
	/// </summary>
	static int bodyState=0;
	
	void Start()
	{
		// GameObject.Find fails with an exception here if no active object is named "rabbit" or it
		// has no Player.
		rabbit = GameObject.Find("rabbit").GetComponent<Player>();
		eatPoo=false;
	}
	
	/// <summary>
	/// The Look* methods play on layer 1 at full weight without stopping anything. The weight is
	/// set after Play, so it is the final value for this playback.
	/// </summary>
	public void LookRainbowBig()
	{
		rabbit.GetComponent<Animation>()["lookRainbowBig"].layer = 1;
		rabbit.GetComponent<Animation>().Play("lookRainbowBig");
		rabbit.GetComponent<Animation>()["lookRainbowBig"].weight = 1;
	}
	
	public void LookRainbowSmall()
	{
		rabbit.GetComponent<Animation>()["lookRainbowSmall"].layer = 1;
		rabbit.GetComponent<Animation>().Play("lookRainbowSmall");
		rabbit.GetComponent<Animation>()["lookRainbowSmall"].weight = 1;
	}
	
	public void LookTopRight()
	{
		rabbit.GetComponent<Animation>()["lookTopRight"].layer = 1;
		rabbit.GetComponent<Animation>().Play("lookTopRight");
		rabbit.GetComponent<Animation>()["lookTopRight"].weight = 1;
	}
	
	public void LookTopLeft()
	{
		rabbit.GetComponent<Animation>()["lookTopLeft"].layer = 1;
		rabbit.GetComponent<Animation>().Play("lookTopLeft");
		rabbit.GetComponent<Animation>()["lookTopLeft"].weight = 1;
	}
	
	public void LookMiddleLeft()
	{
		rabbit.GetComponent<Animation>()["lookMiddleLeft"].layer = 1;
		rabbit.GetComponent<Animation>().Play("lookMiddleLeft");
		rabbit.GetComponent<Animation>()["lookMiddleLeft"].weight = 1;
	}
	
	public void LookBottomLeft()
	{
		rabbit.GetComponent<Animation>()["lookBottomLeft"].layer = 1;
		rabbit.GetComponent<Animation>().Play("lookBottomLeft");
		rabbit.GetComponent<Animation>()["lookBottomLeft"].weight = 1;
	}
	
	/// <summary>
	/// The face expressions getAngry1, getAngry2, lookFriendly and lookKO share layer 2, and each
	/// one stops the other three so only one shows. ClampForever holds the last frame until another
	/// expression stops it. A weight of 0.4 blends the face over lower layers instead of replacing
	/// them. The whole call is skipped while an eat or drink clip runs.
	/// </summary>
	public void GetEngry1()
	{
		if( !isEatingOrDrinkAnimation() )
		{
			rabbit.GetComponent<Animation>().Stop("getAngry2");
			rabbit.GetComponent<Animation>().Stop("lookFriendly");
			rabbit.GetComponent<Animation>().Stop("lookKO");
			
			rabbit.GetComponent<Animation>()["getAngry1"].layer = 2;
			rabbit.GetComponent<Animation>()["getAngry1"].wrapMode = WrapMode.ClampForever;
			rabbit.GetComponent<Animation>().Play("getAngry1");
			rabbit.GetComponent<Animation>()["getAngry1"].weight = 0.4f;
		}
	}
	
	public void GetEngry2()
	{
		if( !isEatingOrDrinkAnimation() )
		{
			rabbit.GetComponent<Animation>().Stop("getAngry1");
			rabbit.GetComponent<Animation>().Stop("lookFriendly");
			rabbit.GetComponent<Animation>().Stop("lookKO");
			
			rabbit.GetComponent<Animation>()["getAngry2"].layer = 2;
			rabbit.GetComponent<Animation>()["getAngry2"].wrapMode = WrapMode.ClampForever;
			rabbit.GetComponent<Animation>().Play("getAngry2");
			rabbit.GetComponent<Animation>()["getAngry2"].weight = 0.4f;
		}
	}
	
	/// <summary>
	/// Unlike the other expressions, this still plays during an eat or drink clip if
	/// lookRainbowSmall is playing. No wrap mode is set, so the clip keeps its own.
	/// </summary>
	public void LookFriendly()
	{		
		if( !isEatingOrDrinkAnimation() ||  rabbit.GetComponent<Animation>().IsPlaying("lookRainbowSmall") )
		{
			
			rabbit.GetComponent<Animation>().Stop("getAngry1");
			rabbit.GetComponent<Animation>().Stop("getAngry2");
			rabbit.GetComponent<Animation>().Stop("lookKO");
			
			rabbit.GetComponent<Animation>()["lookFriendly"].layer = 2;
			rabbit.GetComponent<Animation>().Play("lookFriendly");
			rabbit.GetComponent<Animation>()["lookFriendly"].weight = 0.2f;
		}
	}
	
	public void LookKO()
	{
		// Also refused while lookKO is already playing, so a repeat call does not restart it, and
		// while talk is playing.
		if( !isEatingOrDrinkAnimation() && ! rabbit.GetComponent<Animation>().IsPlaying("lookKO") && ! rabbit.GetComponent<Animation>().IsPlaying("talk") )
		{
			rabbit.GetComponent<Animation>().Stop("getAngry1");
			rabbit.GetComponent<Animation>().Stop("getAngry2");
			rabbit.GetComponent<Animation>().Stop("lookFriendly");
			
			rabbit.GetComponent<Animation>()["lookKO"].layer = 2;
			rabbit.GetComponent<Animation>()["lookKO"].wrapMode = WrapMode.ClampForever;
			rabbit.GetComponent<Animation>().Play("lookKO");
			rabbit.GetComponent<Animation>()["lookKO"].weight = 0.2f;
		}
	}
	
	/// <summary>
	/// The poo flag is recorded before the branch, so it is kept on both paths. For example,
	/// eat(true) while holdBomb plays takes the else path and plays eat_left, and
	/// activateFartPowerUp will still fire later.
	/// </summary>
	public void eat(bool poo=false)
	{
		eatPoo=poo;
		
		if( !isEatingOrDrinkAnimation() && ! rabbit.GetComponent<Animation>().IsPlaying("holdBomb") )
		{
			rabbit.GetComponent<Animation>().Stop("defend");
			rabbit.GetComponent<Animation>().Stop("lookKO");
			
			rabbit.GetComponent<Animation>()["eat"].layer = 2;
			rabbit.GetComponent<Animation>()["eat"].wrapMode = WrapMode.Once;
			rabbit.GetComponent<Animation>().Play("eat");
			rabbit.GetComponent<Animation>()["eat"].weight = 1f;
		}
		else
		{
			rabbit.GetComponent<Animation>().Stop("defend");
			rabbit.GetComponent<Animation>().Stop("lookKO");
			
			// Layer 60 is far above every other layer used here, so eat_left is weighted over the
			// held bomb or an ongoing eat/drink at 0.8.
			rabbit.GetComponent<Animation>()["eat_left"].layer = 60;
			rabbit.GetComponent<Animation>()["eat_left"].wrapMode = WrapMode.Once;
			rabbit.GetComponent<Animation>().Play("eat_left");
			rabbit.GetComponent<Animation>()["eat_left"].weight = 0.8f;
		}
	}
	
	/// <summary>
	/// Only holdBomb picks the variant. There is no eat/drink check, so a second call during
	/// drinkMilk restarts it. Both paths stop defend first so the looping guard pose does not stay
	/// blended in.
	/// </summary>
	public void drinkMilk()
	{
		if( !rabbit.GetComponent<Animation>().IsPlaying("holdBomb") )
		{
			rabbit.GetComponent<Animation>().Stop("defend");
			
			rabbit.GetComponent<Animation>()["drinkMilk"].layer = 2;
			rabbit.GetComponent<Animation>()["drinkMilk"].wrapMode = WrapMode.Once;
			rabbit.GetComponent<Animation>().Play("drinkMilk");
			rabbit.GetComponent<Animation>()["drinkMilk"].weight = 1f;
		}
		else
		{
			rabbit.GetComponent<Animation>().Stop("defend");
			rabbit.GetComponent<Animation>()["drinkMilk_left"].layer = 2;
			rabbit.GetComponent<Animation>()["drinkMilk_left"].wrapMode = WrapMode.Once;
			rabbit.GetComponent<Animation>().Play("drinkMilk_left");
			rabbit.GetComponent<Animation>()["drinkMilk_left"].weight = 0.8f;
		}
	}
	
	/// <summary>
	/// Same branching as drinkMilk: drinkElixir normally, drinkElixir_left at 0.8 weight while
	/// holdBomb plays.
	/// </summary>
	public void drinkElixir()
	{
		if( !rabbit.GetComponent<Animation>().IsPlaying("holdBomb") )
		{
			rabbit.GetComponent<Animation>().Stop("defend");

			rabbit.GetComponent<Animation>()["drinkElixir"].layer = 2;
			rabbit.GetComponent<Animation>()["drinkElixir"].wrapMode = WrapMode.Once;
			rabbit.GetComponent<Animation>().Play("drinkElixir");
			rabbit.GetComponent<Animation>()["drinkElixir"].weight = 1f;
		}
		else
		{
			rabbit.GetComponent<Animation>().Stop("defend");
			rabbit.GetComponent<Animation>()["drinkElixir_left"].layer = 2;
			rabbit.GetComponent<Animation>()["drinkElixir_left"].wrapMode = WrapMode.Once;
			rabbit.GetComponent<Animation>().Play("drinkElixir_left");
			rabbit.GetComponent<Animation>()["drinkElixir_left"].weight = 0.8f;
		}
	}
	
	public void protect()
	{
		defend();
	}
	
	public void defend()
	{
		// The looped guard pose only starts if it is not already running, which avoids restarting
		// it each call. It is blocked by eating, drinking, bomb holding and pooFly. eat, drinkMilk
		// and drinkElixir are the calls here that stop it.
		if( !rabbit.GetComponent<Animation>().IsPlaying("defend") 
			&& !isEatingOrDrinkAnimation() 
			&& ! rabbit.GetComponent<Animation>().IsPlaying("holdBomb") 
			&& ! rabbit.GetComponent<Animation>().IsPlaying("pooFly") )
		{
			
			rabbit.GetComponent<Animation>()["defend"].layer = 1;
			rabbit.GetComponent<Animation>()["defend"].wrapMode = WrapMode.Loop;
			rabbit.GetComponent<Animation>().Play("defend");
			rabbit.GetComponent<Animation>()["defend"].weight = 1f;
		}
	}
	
	/// <summary>
	/// Picks from sound group 8 of the RandomFunEngine on this same GameObject, with gameOverSound
	/// as the index inside that group (default 1). An index past the group's sounds array throws.
	/// </summary>
	public void die(int gameOverSound=1)
	{
		AudioClip sound = GetComponent<RandomFunEngine>().randomSounds[8].sounds[ gameOverSound ];
		AudioManager audioManager = new AudioManager();
		audioManager.Play2DClipAtPoint( sound );
	}
	
	public void run()
	{
		
	}
	
	/// <summary>
	/// bendForward and revertBendForward form a pair on layer 7; each stops the other before
	/// playing, so the two never blend together.
	/// </summary>
	public void bendForward()
	{
		rabbit.GetComponent<Animation>().Stop("revertBendForward");
		
		rabbit.GetComponent<Animation>()["bendForward"].layer = 7;
		rabbit.GetComponent<Animation>().Play("bendForward");
		rabbit.GetComponent<Animation>()["bendForward"].weight = 0.5f;
	}
	
	public void revertBendForward()
	{
		rabbit.GetComponent<Animation>().Stop("bendForward");
		
		rabbit.GetComponent<Animation>()["revertBendForward"].layer = 7;
		rabbit.GetComponent<Animation>().Play("revertBendForward");
		rabbit.GetComponent<Animation>()["revertBendForward"].weight = 0.5f;
	}
	
	/// <summary>
	/// The five ear poses share layer 6, and each stops the other four, so exactly one ear pose
	/// plays at a time.
	/// </summary>
	public void earBentover()
	{
		rabbit.GetComponent<Animation>().Stop("earStraight");
		rabbit.GetComponent<Animation>().Stop("earHanging");
		rabbit.GetComponent<Animation>().Stop("earWind");
		rabbit.GetComponent<Animation>().Stop("earCurly");
		
		rabbit.GetComponent<Animation>()["earBentover"].layer = 6;
		rabbit.GetComponent<Animation>().Play("earBentover");
		rabbit.GetComponent<Animation>()["earBentover"].weight = 1;
	}
	
	public void earCurly()
	{
		rabbit.GetComponent<Animation>().Stop("earBentover");
		rabbit.GetComponent<Animation>().Stop("earStraight");
		rabbit.GetComponent<Animation>().Stop("earHanging");
		rabbit.GetComponent<Animation>().Stop("earWind");
		
		rabbit.GetComponent<Animation>()["earCurly"].layer = 6;
		rabbit.GetComponent<Animation>().Play("earCurly");
		rabbit.GetComponent<Animation>()["earCurly"].weight = 1;
	}
	
	public void earStraight()
	{
		rabbit.GetComponent<Animation>().Stop("earBentover");
		rabbit.GetComponent<Animation>().Stop("earHanging");
		rabbit.GetComponent<Animation>().Stop("earWind");
		rabbit.GetComponent<Animation>().Stop("earCurly");
		
		rabbit.GetComponent<Animation>()["earStraight"].layer = 6;
		rabbit.GetComponent<Animation>().Play("earStraight");
		rabbit.GetComponent<Animation>()["earStraight"].weight = 1;
	}
	
	public void earHanging()
	{
		rabbit.GetComponent<Animation>().Stop("earBentover");
		rabbit.GetComponent<Animation>().Stop("earStraight");
		rabbit.GetComponent<Animation>().Stop("earWind");
		rabbit.GetComponent<Animation>().Stop("earCurly");
		
		rabbit.GetComponent<Animation>()["earHanging"].layer = 6;
		rabbit.GetComponent<Animation>().Play("earHanging");
		rabbit.GetComponent<Animation>()["earHanging"].weight = 1;
	}
	
	public void earWind()
	{
		rabbit.GetComponent<Animation>().Stop("earBentover");
		rabbit.GetComponent<Animation>().Stop("earStraight");
		rabbit.GetComponent<Animation>().Stop("earHanging");
		rabbit.GetComponent<Animation>().Stop("earCurly");
		
		rabbit.GetComponent<Animation>()["earWind"].layer = 6;
		rabbit.GetComponent<Animation>().Play("earWind");
		rabbit.GetComponent<Animation>()["earWind"].weight = 1;
	}
	
	/// <summary>
	/// Shares layer 6 with the ear poses but stops none of them. While it plays, LookKO is refused
	/// and isFunStuffAnimation returns true.
	/// </summary>
	public void talk()
	{
		rabbit.GetComponent<Animation>()["talk"].layer = 6;
		rabbit.GetComponent<Animation>().Play("talk");
		rabbit.GetComponent<Animation>()["talk"].weight = 1;
	}
	
	public void jump()
	{
		// Refused while eating, drinking or holding the bomb.
		if( !isEatingOrDrinkAnimation() && ! rabbit.GetComponent<Animation>().IsPlaying("holdBomb") )
		{
			rabbit.GetComponent<Animation>().Stop("eat");
			
			rabbit.GetComponent<Animation>()["jump"].layer = 1;
			rabbit.GetComponent<Animation>().Play("jump");
			rabbit.GetComponent<Animation>()["jump"].weight = 1;
		}
	}	
	
	/// <summary>
	/// ClampForever holds the final frame, and no method here stops it. While it is playing, defend
	/// refuses to start.
	/// </summary>
	public void pooFly()
	{
		rabbit.GetComponent<Animation>()["pooFly"].layer = 1;
		rabbit.GetComponent<Animation>()["pooFly"].wrapMode = WrapMode.ClampForever;
		rabbit.GetComponent<Animation>().Play("pooFly");
		rabbit.GetComponent<Animation>()["pooFly"].weight = 1;
	}
	
	public void jumpface()
	{
		// Layer 3 at weight 0.2 keeps this a light face overlay above the layer-2 expressions.
		rabbit.GetComponent<Animation>()["jumpface"].layer = 3;
		rabbit.GetComponent<Animation>()["jumpface"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("jumpface");
		rabbit.GetComponent<Animation>()["jumpface"].weight = 0.2f;//for face
	}	
	
	/// <summary>
	/// While this plays, eat and the drink methods switch to their "_left" clips, and defend and
	/// jump refuse to start. stopHoldBomb is the matching call that ends it.
	/// </summary>
	public void holdBomb()
	{
		rabbit.GetComponent<Animation>()["holdBomb"].layer    = 1;
		rabbit.GetComponent<Animation>().Play("holdBomb");
		rabbit.GetComponent<Animation>()["holdBomb"].weight   = 1;
	}
	public void stopHoldBomb()
	{
		rabbit.GetComponent<Animation>().Stop("holdBomb");
	}
	
	public void playDrinkSound()
	{
		// Uses sound group 4, entry 1 of RandomFunEngine, played as a one-shot on this object's
		// AudioSource so it overlaps other sounds instead of cutting them off.
		AudioClip sound = GetComponent<RandomFunEngine>().randomSounds[4].sounds[1];
		GetComponent<AudioSource>().PlayOneShot( sound );
	}
	
	public void activateMilkPowerup()
	{
		rabbit.ActivatePowerUpJumpHigher(false);
	}
	
	public void activateElixirPowerup()
	{
		rabbit.ActivatePowerUpWallCracker(false);
	}
	
	public void activateFartPowerUp()
	{
		// The flag is cleared before the power-up fires, so one eat(true) grants at most one fart
		// power-up, however often this is called.
		if( eatPoo )
		{
			eatPoo=false;
			rabbit.ActivatePowerUpFart();
		}
	}
	
	public void throwMilk()
	{
		// The spawn point is the DrinkMilk child in the rabbit's right hand, found by full
		// hierarchy path; renaming any object on that path makes Find return null.
		GameObject handObject = GameObject.Find("rabbit/body_complete/upper_body/arm_right/hand_right_open/DrinkMilk");
	
		Rigidbody2D r = Instantiate(rabbit.milkPrefab, handObject.transform.position, Quaternion.identity);
		// The initial velocity (10,8) is set directly, then AddForce (50,30) in the default force
		// mode adds a further push over the next physics step, sending the bottle up and to the
		// right.
		r.velocity = new Vector2(10,8);
		r.AddForce( new Vector2(50,30) );
		
		if( rabbit )
		{
			rabbit.onMilkThrown();
		}
	}
	
	/// <summary>
	/// Same throw as throwMilk, but it does not call rabbit.onMilkThrown.
	/// </summary>
	public void throwMilkNoPowerupActivation()
	{
		GameObject handObject = GameObject.Find("rabbit/body_complete/upper_body/arm_right/hand_right_open/DrinkMilk");
	
		Rigidbody2D r = Instantiate(rabbit.milkPrefab, handObject.transform.position, Quaternion.identity);
		r.velocity = new Vector2(10,8);
		r.AddForce( new Vector2(50,30) );
	}
	
	/// <summary>
	/// Same spawn and launch as throwMilk, using the DrinkElixir hand child and elixirPrefab, then
	/// notifies rabbit.onElixirThrown.
	/// </summary>
	public void throwElixir()
	{
		GameObject handObject = GameObject.Find("rabbit/body_complete/upper_body/arm_right/hand_right_open/DrinkElixir");
		
		Rigidbody2D r = Instantiate(rabbit.elixirPrefab, handObject.transform.position, Quaternion.identity);
		r.velocity = new Vector2(10,8);
		r.AddForce( new Vector2(50,30) );
		
		if( rabbit )
		{
			rabbit.onElixirThrown();
		}
	}
	
	/// <summary>
	/// Steps down exactly one state per call, and only from the state directly above targetState.
	/// For example, from bodyState 3, weightloss(2) gives 2 and then weightloss(1) gives 1, but
	/// weightloss(0) from 3 changes nothing. Every call clears doChangeWeight, and only reaching 0
	/// sets it again, so changeWeight stays blocked during the whole loss sequence.
	/// </summary>
	public void weightloss(int targetState)
	{
		doChangeWeight=false;
		if( bodyState == targetState+1 )
		{
			bodyState = targetState;
			GameObject.Find("rabbit/body_complete/upper_body/body/body_thin").GetComponent<SpriteRenderer>().sprite = bodyStates[targetState];
			if( targetState == 0 )
				doChangeWeight=true;
		}
	}
	
	public void changeWeight(int state)
	{
		// Ignored while a weight loss sequence is in progress.
		if( !doChangeWeight )
			return;
		
		// Values above 9 are clamped, so changeWeight(12) shows bodyStates[9].
		if( state>9 )
			state=9;
		
		bodyState = state;
		
		// Only body_thin's sprite is changed, so the result is visible only while normalWeight has
		// that renderer enabled.
		GameObject.Find("rabbit/body_complete/upper_body/body/body_thin").GetComponent<SpriteRenderer>().sprite = bodyStates[bodyState];
	}
	
	public void weightlossAnimation()
	{
		// Layer 5 at weight 1.8; the weight goes above 1 so this clip dominates lower layers in
		// the blend.
		rabbit.GetComponent<Animation>()["weightloss"].layer = 5;
		rabbit.GetComponent<Animation>()["weightloss"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("weightloss");
		rabbit.GetComponent<Animation>()["weightloss"].weight = 1.8f;
	}
	
	/// <summary>
	/// normalWeight, middleWeight and fatWeight each enable one of the three body renderers and
	/// disable the other two, so exactly one body shows.
	/// </summary>
	public void normalWeight()
	{
		GameObject.Find("rabbit/body_complete/upper_body/body/body_thin").GetComponent<Renderer>().enabled=true;
		GameObject.Find("rabbit/body_complete/upper_body/body/body_middle").GetComponent<Renderer>().enabled=false;
		GameObject.Find("rabbit/body_complete/upper_body/body/body_fat").GetComponent<Renderer>().enabled=false;
	}
	
	public void middleWeight()
	{
		GameObject.Find("rabbit/body_complete/upper_body/body/body_thin").GetComponent<Renderer>().enabled=false;
		GameObject.Find("rabbit/body_complete/upper_body/body/body_middle").GetComponent<Renderer>().enabled=true;
		GameObject.Find("rabbit/body_complete/upper_body/body/body_fat").GetComponent<Renderer>().enabled=false;
	}
	
	public void fatWeight()
	{
		GameObject.Find("rabbit/body_complete/upper_body/body/body_thin").GetComponent<Renderer>().enabled=false;
		GameObject.Find("rabbit/body_complete/upper_body/body/body_middle").GetComponent<Renderer>().enabled=false;
		GameObject.Find("rabbit/body_complete/upper_body/body/body_fat").GetComponent<Renderer>().enabled=true;
	}
	
	/// <summary>
	/// True while any of the six eat or drink clips (including the "_left" variants) is playing;
	/// this is the shared guard that keeps expressions, defend and jump from interrupting food.
	/// </summary>
	bool isEatingOrDrinkAnimation()
	{
		return ( rabbit.GetComponent<Animation>().IsPlaying("drinkMilk") ||
			rabbit.GetComponent<Animation>().IsPlaying("drinkMilk_left") ||
			rabbit.GetComponent<Animation>().IsPlaying("drinkElixir") ||
			rabbit.GetComponent<Animation>().IsPlaying("drinkElixir_left") ||
			rabbit.GetComponent<Animation>().IsPlaying("eat") ||
			rabbit.GetComponent<Animation>().IsPlaying("eat_left") );
	}
	
	public void eatHamburger(AudioClip soundILike, AudioClip eatingSound)
	{
		// Index 0 holds the "like" sound and index 1 the eating sound, for playAnimationAudio to
		// pick by index during the clip.
		animationAudio = new AudioClip[2];
		animationAudio[0] = soundILike;
		animationAudio[1] = eatingSound;
		
		// Shows the hamburger on the Player's food sprite renderer before the eating clip starts.
		rabbit.foodEatingSprite.sprite = hamburgerSprite;
		
		rabbit.GetComponent<Animation>()["eatHamburger"].layer  = 1;
		rabbit.GetComponent<Animation>()["eatHamburger"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("eatHamburger");
		rabbit.GetComponent<Animation>()["eatHamburger"].weight = 1;
	}
	
	public void eatChocolate(AudioClip soundILike, AudioClip eatingSound)
	{
		animationAudio = new AudioClip[2];
		animationAudio[0] = soundILike;
		animationAudio[1] = eatingSound;
		
		rabbit.foodEatingSprite.sprite = chocolateSprite;
		
		rabbit.GetComponent<Animation>()["eatChocolate"].layer  = 1;
		rabbit.GetComponent<Animation>()["eatChocolate"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("eatChocolate");
		rabbit.GetComponent<Animation>()["eatChocolate"].weight = 1;
	}
	
	public void drinkMilk2(AudioClip soundILike, AudioClip drinkingSound, AudioClip drinkReadySound)
	{
		// Three entries here, so playAnimationAudio accepts indices 0 to 2 until the next
		// fun-stuff call replaces the array.
		animationAudio = new AudioClip[3];
		animationAudio[0] = soundILike;
		animationAudio[1] = drinkingSound;
		animationAudio[2] = drinkReadySound;
		
		rabbit.GetComponent<Animation>()["drinMilk2"].layer  = 1;
		rabbit.GetComponent<Animation>()["drinMilk2"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("drinMilk2");
		rabbit.GetComponent<Animation>()["drinMilk2"].weight = 1;
	}
	
	public void blabla(AudioClip sound, int version)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		// The clip name is built from the version number; isFunStuffAnimation only recognises
		// versions 1 and 2. A version with no matching clip makes the state lookup return null.
		string blablazunge = "blablazunge"+version;
		rabbit.GetComponent<Animation>()[blablazunge].layer  = 1;
		rabbit.GetComponent<Animation>()[blablazunge].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play(blablazunge);
		rabbit.GetComponent<Animation>()[blablazunge].weight = 1;
	}
	
	public void naughty(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["naughty"].layer  = 1;
		rabbit.GetComponent<Animation>()["naughty"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("naughty");
		rabbit.GetComponent<Animation>()["naughty"].weight = 1;
	}
	
	public void hi5(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["hi5"].layer  = 1;
		rabbit.GetComponent<Animation>()["hi5"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("hi5");
		rabbit.GetComponent<Animation>()["hi5"].weight = 1;
	}
	
	public void lookAround3times(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["lookaround3t"].layer  = 1;
		rabbit.GetComponent<Animation>()["lookaround3t"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("lookaround3t");
		rabbit.GetComponent<Animation>()["lookaround3t"].weight = 1;
	}
	
	public void lookAround7times(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["lookaround7t"].layer  = 1;
		rabbit.GetComponent<Animation>()["lookaround7t"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("lookaround7t");
		rabbit.GetComponent<Animation>()["lookaround7t"].weight = 1;
	}
	
	public void twinkle(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["twinkle"].layer  = 1;
		rabbit.GetComponent<Animation>()["twinkle"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("twinkle");
		rabbit.GetComponent<Animation>()["twinkle"].weight = 1;
	}
	
	public void angry(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["angry"].layer  = 1;
		rabbit.GetComponent<Animation>()["angry"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("angry");
		// angry, ahh and ohh play at 0.8 weight, so the underlying pose still shows a little
		// through them.
		rabbit.GetComponent<Animation>()["angry"].weight = 0.8F;
	}
	
	public void ahh(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["ahh"].layer  = 1;
		rabbit.GetComponent<Animation>()["ahh"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("ahh");
		rabbit.GetComponent<Animation>()["ahh"].weight = 0.8F;
	}
	
	public void ohh(AudioClip sound)
	{
		animationAudio = new AudioClip[1];
		animationAudio[0] = sound;
		
		rabbit.GetComponent<Animation>()["ohh"].layer  = 1;
		rabbit.GetComponent<Animation>()["ohh"].wrapMode = WrapMode.Once;
		rabbit.GetComponent<Animation>().Play("ohh");
		rabbit.GetComponent<Animation>()["ohh"].weight = 0.8F;
	}
	
	public void  triggerConsumeFood()
	{
		// Passes straight through to the Player's consumeFood.
		rabbit.consumeFood();
	}
	
	public bool isFunStuffAnimation()
	{
		// Covers the one-shot fun clips started above, plus talk and laughing; laughing is not
		// started anywhere in this class.
		return (	rabbit.GetComponent<Animation>().IsPlaying("talk") ||
						rabbit.GetComponent<Animation>().IsPlaying("eatHamburger") ||
						rabbit.GetComponent<Animation>().IsPlaying("eatChocolate") ||
						rabbit.GetComponent<Animation>().IsPlaying("drinMilk2") ||
						rabbit.GetComponent<Animation>().IsPlaying("naughty") ||
						rabbit.GetComponent<Animation>().IsPlaying("hi5") ||
						rabbit.GetComponent<Animation>().IsPlaying("lookaround3t") ||
						rabbit.GetComponent<Animation>().IsPlaying("lookaround7t") ||
						rabbit.GetComponent<Animation>().IsPlaying("ahh") ||
						rabbit.GetComponent<Animation>().IsPlaying("ohh") ||
						rabbit.GetComponent<Animation>().IsPlaying("angry") ||
						rabbit.GetComponent<Animation>().IsPlaying("twinkle") ||
						rabbit.GetComponent<Animation>().IsPlaying("laughing") ||
						rabbit.GetComponent<Animation>().IsPlaying("blablazunge1") ||
						rabbit.GetComponent<Animation>().IsPlaying("blablazunge2") );
	}
	
	public void playAnimationAudio(int index)
	{
		// Only the upper bound is checked: for example, after naughty the array has length 1, so
		// index 1 is silently skipped, while a negative index throws.
		if( index<animationAudio.Length )
			GetComponent<AudioSource>().PlayOneShot( animationAudio[index] );
	}
}
