/*
 * Runs the player character of a climbing level: mouse drags become slides, jumps and stair
 * dodges, and the Rigidbody is steered by velocity changes every frame. It also tracks lives, the
 * countdown, the score, the intro camera pan, the power-up, tutorial pauses and the level-end
 * sequence. Update drives all of it: it honours the shared Est.freeze and Est.paused flags, runs
 * down short timers (onChao, sliding, hitting, tPUp, timeEsquiva), picks stair or floor movement
 * and then pans Est.tudo to follow the player. Collision and trigger callbacks refresh the ground
 * timer, set the floor index and route hits, pickups and the "end" tag into Hit, powerUp and
 * PreFimFase. The end sequence chains its delayed steps through setTimeout into EndGame, which
 * fills the end screen, advances Est.level on a win and saves data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Parameterless callback type that setTimeout runs after a delay.
/// </summary>
public delegate void metodo();

public class Player : MonoBehaviour
{
	/// <summary>
	/// Intro pan timer. Update runs the pan while it is below 5, and a click sets it to 10 to end
	/// the pan at once.
	/// </summary>
	public static float timeEntrada;
	
	/// <summary>
	/// mainMusic is created on Est.cenario in Start and powerMusic on duvScreen; powerUp swaps
	/// them, and Update swaps them back when tPUp runs out.
	/// </summary>
	public static AudioSource mainMusic;
	public static AudioSource powerMusic;
	/// <summary>
	/// The sign of localScale.x holds the facing (positive means moving right), so every facing
	/// change multiplies a ±1 vector by this.
	/// </summary>
	float scale=0.75f;
	/// <summary>
	/// Base walking acceleration: Update adds vel*deltaTime each frame, and Slide, Jump and Hit add
	/// fractions of it as impulses.
	/// </summary>
	float vel =40;
	/// <summary>
	/// Dodge timer: Esquiva sets it to 0.8, it counts down through the dodge, then from 0 to
	/// minTimeEsquiva through recovery; a new dodge is allowed only after that.
	/// </summary>
	float timeEsquiva = -1;
	float minTimeEsquiva = -0.2f;
	/// <summary>
	/// Frame countdown that FimGame starts at 73; -1 means idle. Once it reaches 0 it stays there,
	/// so FimGame's framesToEnd &gt;= 0 guard blocks any repeat.
	/// </summary>
	int framesToEnd= -1;
	/// <summary>
	/// Points: ppBola per ball broken while powered up, ppItem per esmalte pickup, and at a win
	/// ppVidas per life and ppTempo per whole second left. For example, 2 lives and 37.6 s left add
	/// 37*10 + 2*50 = 470.
	/// </summary>
	float ppBola = 50;
	float ppItem = 250;
	float ppVidas = 50;
	float ppTempo = 10;

	/// <summary>
	/// Power-up seconds left, set to 9 when the power animation ends; while it is positive,
	/// animation names get a "D" suffix and Hit does no damage.
	/// </summary>
	public float tPUp =0;

	AudioSource audio;

	tk2dSpriteAnimator anim;
	tk2dSprite sprite;
	
	/// <summary>
	/// Current floor index, set by parsing a floor collider's name or by NextFloor; it picks rows
	/// of Est.posEscadas and dados.hFloors, and its parity sets the facing.
	/// </summary>
	int floor=0;
	string status;
	Vector3 lastMousePos = Vector3.zero;
	Vector3 startPos;
	CapsuleCollider mCollider;
	
	/// <summary>
	/// Seconds the button has been held; past 0.15 s the player counts as standing still and
	/// FixedUpdate damps horizontal speed.
	/// </summary>
	float timeMouseDown=0;
	/// <summary>
	/// Slide timer: Slide sets it to 0.7. Gestures are read only once it is at or below 0.6, so
	/// they are ignored for the first 0.1 s of a slide.
	/// </summary>
	float sliding=0;
	Dados dados;
	/// <summary>
	/// Grounded timer: ground contacts set it to 0.05 on every physics callback and Update
	/// subtracts deltaTime, so it stays positive only while contact continues. Jump sets it to -2.
	/// </summary>
	float onChao = 0;
	/// <summary>
	/// Invulnerability after a hit (0.8 s); while it is positive the sprite flickers and mouse
	/// input is ignored.
	/// </summary>
	float hitting= 0;
	int timeOnGround=0;
	bool escada=false;
	/// <summary>
	/// Set to 0.05 by "ignore" triggers; when it runs out, the layer 10 set by those triggers goes
	/// back to 0.
	/// </summary>
	float abaixo = 0;
	/// <summary>
	/// Lives, 3 at start and capped at 3 by pickups. EndGame later writes 10 after a win or -10
	/// after a loss, and it returns on those values so a second scheduled call does nothing.
	/// </summary>
	int vidas = 0;
	/// <summary>
	/// Set when knocked off the stairs and cleared on ground contact; while it is true, Update adds
	/// no walking acceleration.
	/// </summary>
	bool jumpFromStairs=false;
	InterfaceG interf;
	/// <summary>
	/// Seconds left on the level clock, counted down in Update and clamped at 0.
	/// </summary>
	float tempoDecorido;
	float score;
	/// <summary>
	/// Set to 0.08 by "toSlide" triggers; Jump refuses while it is positive, so the player cannot
	/// jump while under an obstacle.
	/// </summary>
	float underTable;
	/// <summary>
	/// The previous frame's standing-still state, so the brake sound plays only on the frame the
	/// player stops.
	/// </summary>
	bool lastParado;
	GameObject balao;

	void Awake()
	{
			// Static fields keep their values across scene loads, so fimGame is cleared here
			// before Start and Update use it.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.targetFrameRate = 60;
			fimGame = false;
	}

	void Start () {

		GameObject.Find("btSom").GetComponent<tk2dSprite>().SetSprite(Est.som ? "btSound":"btSoundoff");
		Est.setEst();
		Est.numBalls=0;
		GameObject.Find("numContP").GetComponent<tk2dTextMesh>().text = Est.numContinues.ToString();
		Est.pauseScreen = GameObject.Find("pauseScreen");
		Est.pauseScreen.SetActive(false);
		Est.endScreen = GameObject.Find("endScreen");
		Est.endScreen.SetActive(false);
		
		// Default exit value, overwritten by any "setBuraco" trigger the player touches.
		Est.numBuracoSaida = "2";
		
		tutoScreen = GameObject.Find("tutoScreen");
		if(tutoScreen){
			tutoScreen.SetActive(false);
		}
		
		ultimaScreen = GameObject.Find("ultimaScreen");
		if(ultimaScreen){
			ultimaScreen.SetActive(false);
		}
		
		mainMusic = Est.cenario.gameObject.AddComponent<AudioSource>();
		mainMusic.clip = Resources.Load("Sons/TemaGorila") as AudioClip;
		mainMusic.volume = 0.2f;
		mainMusic.loop = true;
		mainMusic.Play();
	
		audio = GetComponent<AudioSource>();
		
		hitC = Resources.Load("Sons/hit2") as AudioClip;
		jumpC = Resources.Load("Sons/pulo1") as AudioClip;
		slideC = Resources.Load("Sons/slide") as AudioClip;
		powerC = Resources.Load("Sons/powerup") as AudioClip;
		freioC = Resources.Load("Sons/breaks") as AudioClip;
		vitoriaC = Resources.Load("Sons/passadefase") as AudioClip;
		derrotaC = Resources.Load("Sons/gameOver2") as AudioClip;
		gorilaC = Resources.Load("Sons/gorilao") as AudioClip;
		puloGorilaC = Resources.Load("Sons/puloGorila") as AudioClip;
		temapowerupC = Resources.Load("Sons/temapowerup4") as AudioClip;
		pontoC = Resources.Load("Sons/ponto") as AudioClip;
		afofaC = Resources.Load("Sons/afofa") as AudioClip;
		esmalteC = Resources.Load("Sons/esmalte") as AudioClip;
		serralheriaC = Resources.Load("Sons/serralheria2") as AudioClip;
		walterC = Resources.Load("Sons/walter") as AudioClip;
		powerMusic= GameObject.Find("duvScreen").AddComponent<AudioSource>();
		powerMusic.clip = temapowerupC;
		powerMusic.volume = 1;
		powerMusic.loop = false;
		
		 balao = GameObject.Find("balao");
		balao.SetActive(false);
		// -1 means no tutorial balloon is open; the "balao" trigger sets it to 1 and Update counts
		// it up.
		balaoT = -1;
		

		dados = Est.tudo.GetComponent<Dados>();
		
		floor =0;
		
		tPUp=0;
		Est.paused = false;
		Est.freeze = false;
		
		
		vidas = 3;
		
		// level%3 picks the time limit: levels 0, 3, … get 60 s, levels 1, 4, … get 80 s and
		// levels 2, 5, … get 120 s.
		switch(Est.level%3){
		case 0:
			tempoDecorido =60;
		break;
		case 1:
			tempoDecorido =80;
		break;
		case 2:
			tempoDecorido =120;
		break;
		}

		score =0;

		timeMouseDown=0;
		
		startPos = transform.localPosition;
		mCollider = GetComponent<CapsuleCollider>();
		
		interf = Est.interfac.GetComponent<InterfaceG>();

		anim = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
		
		
		lastMousePos = Vector3.zero;
		
		transform.localScale = Vector3.one*scale;
		
		Time.timeScale = 1;
		
		// These screens are moved far out of view rather than deactivated, so the objects stay
		// active.
		GameObject.Find("duvScreen").transform.position = Vector3.one*9999;
		GameObject.Find("exitScreen").transform.position = Vector3.one*9999;
		
		
		AdMobAndroid.hideBanner(false);
		AdMobAndroid.refreshAd();
		AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
	}
	float framePowerUp = 0;
	
	public static bool fimGame=false;
	
	void FixedUpdate(){
		if(Est.paused || Est.freeze)return;
		
		// While the button is held on the ground and not on a roller, each physics step multiplies
		// horizontal speed by 0.7; after three steps only 0.343 of it is left.
		if(timeMouseDown > 0.15f && onChao > 0 && onSlider<0){
			rigidbody.velocity = new Vector3(rigidbody.velocity.x*0.7f, rigidbody.velocity.y, rigidbody.velocity.z*0.7f);	
		}
	}
	
	void Update () {
		
		
		// This countdown runs before the fimGame and pause returns, so it keeps going on the end
		// and pause screens: at 70 it plays the counter animation, at 60 it refreshes the text,
		// and at 0 it continues or returns to "inicial".
		if(framesToEnd >0){
			framesToEnd--;
			
			if(framesToEnd == 70){
				if(!Est.paused)GameObject.Find("numCont").animation.Play("numCont");
			}else if(framesToEnd == 60){
				if(Est.paused)GameObject.Find("numContP").GetComponent<tk2dTextMesh>().text = Est.numContinues.ToString();
				else GameObject.Find("numCont").GetComponent<tk2dTextMesh>().text = Est.numContinues.ToString();
			}else if(framesToEnd<=0){
				
				if(Est.numContinues>0)ContinueGame();
				else{
					Time.timeScale=1;
					AdMobAndroid.hideBanner(true);
					Application.LoadLevel("inicial");
				}
			}
		}
		
		// balaoT starts at 1 and grows by scaled deltaTime. With timeScale at 0.01, reaching the
		// 1.05 needed to close the tutorial takes about 5 s of real time.
		if(balaoT>0)balaoT+= Time.deltaTime;
		if(fimGame)return;
		
		Vector3 posT;
		
		if(timeEntrada<5){
			Est.freeze = true;
			timeEntrada += Time.deltaTime;
			
			
			float y1 = -50-Est.heightB[Est.level%3];
			
			// y rises linearly from y1 at t=0 to 0 at t=5, while x swings between -68 and -32; at
			// t=2.5, x is -50 and y is y1/2.
			posT = new Vector3(-50-Mathf.Cos(timeEntrada*Mathf.PI)*18, y1-y1*(timeEntrada/5), 0);
			
			// These clamps match the follow-camera clamps further down, so the pan stops at the
			// same level edges.
			if(posT.x>Est.sw/2*-0.1f)posT.x = Est.sw/2*-0.1f;
			if(posT.x<(Est.sw/2+(Est.asw-Est.sw))*-0.1f)posT.x= (Est.sw/2+(Est.asw-Est.sw))*-0.1f;
			
			if(posT.y>(Est.sh/2-100)*-0.1f)posT.y = (Est.sh/2-100)*-0.1f;
			if(posT.y<(Est.sh/2+(Est.heightB[Est.level%3]*10-150-Est.sh))*-0.1f)posT.y=(Est.sh/2+(Est.heightB[Est.level%3]*10-150-Est.sh))*-0.1f;
			
			Est.tudo.position = posT;
		
			
			if(Input.GetMouseButtonDown(0)){
			// Jumping the timer to 10 also unfreezes play in this same frame through the check
			// below.
			timeEntrada=10;	
			}
			
			if(timeEntrada>=5){
				Est.freeze=false;	
			}
		}
		
		
		
		// powerUp sets this to 1 with timeScale at 0; Update still runs each frame, and at 0.25
		// per frame it passes 16 after 61 frames, about one second at 60 fps.
		if(framePowerUp>0){	
			framePowerUp+=0.25f;
			GameObject.Find("powerAnim").GetComponent<tk2dSpriteAnimator>().PlayFromFrame("powerAnim", (int)framePowerUp);
			
			if(framePowerUp>16){
				Est.freeze=false;
				Time.timeScale=1;
				framePowerUp=0;
				tPUp = 9;
				interf.setGold(true);
			}
		}
		
		if(Est.freeze){
			// While frozen, the body is pushed steadily downward so it settles. Only a click after
			// the tutorial delay unfreezes play; otherwise the rest of Update is skipped.
			rigidbody.velocity = Vector3.down*20;
			
			if(Input.GetMouseButtonDown(0) && balaoT>1.05f){
				balaoT=-1;
				tutoScreen.SetActive(false);
				Est.freeze = false;
				Time.timeScale=1;
			}else return;
		}
		
		if(Est.paused){
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.A))Est.Unpause();
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.A))Est.Pause();
		
		onChao-=Time.deltaTime;
		onSlider-=Time.deltaTime;
		
		if(hitting>0){
			float cl = sprite.color.r;
			// Alpha swings between 0.2 and 1.2 around 0.7, and all three colour channels take the
			// red value.
			sprite.color = new Color(cl,cl,cl,Mathf.Sin(Time.time*15)/2+0.7f);
			hitting-=Time.deltaTime;	
			
			if(hitting<0)sprite.color =new Color(cl,cl,cl,1);
		}
		
		underTable-=Time.deltaTime;
		
		tempoDecorido-=Time.deltaTime;
		
		if(tempoDecorido<0){
			tempoDecorido = 0;	
		}
		
		if(tPUp>0){
			tPUp-=Time.deltaTime;
			
			if(tPUp<=0){
				interf.setGold(false);
				powerMusic.Stop();
				mainMusic.Play();
			}
		}
		
		if(abaixo>0){
			abaixo-=Time.deltaTime;
			
			if(abaixo<=0){
				gameObject.layer = 0;	
			}
		}
		
		if(timeEsquiva>0){
			// Each frame closes 7.5*deltaTime of the gap to posEsquivaX, so the player eases
			// toward the target instead of jumping there.
			transform.position-=Vector3.right*(transform.position.x-posEsquivaX)*7.5f*Time.deltaTime;
			
			timeEsquiva -=Time.deltaTime;
			
			if(timeEsquiva<=0){
				// At the end of the dodge, the target is set 4 units back the other way, so the
				// recovery phase below returns the player toward the stairs.
				posEsquivaX = transform.position.x-(transform.localPosition.x>50 ? 1 : -1)*4;	
				if(abaixo<=0)
					gameObject.layer = 0;
			}
			
			return;
		}
		
		if(timeEsquiva > minTimeEsquiva){
			
			transform.position-=Vector3.right*(transform.position.x-posEsquivaX)*7.5f*Time.deltaTime;
			
			timeEsquiva-=Time.deltaTime;
			
			if(timeEsquiva <minTimeEsquiva*0.5f){
				
				anim.Play("subindo"+(tPUp>0 ?"D":string.Empty));
			}
			
			lastMousePos = Input.mousePosition;
			return;
		}
		
		bool parado=false;
		bool andando=false;
		
		escada = false;
		// Stairs are checked on floor 0, on the top floors, or once the player's height plus 5
		// passes the floor height minus the next floor's height.
		if(floor == 0 || floor>= Est.heightFloors[Est.level%3].Length-1 ||  (dados.hFloors[floor]-Est.heightFloors[Est.level%3][floor+1]) <transform.localPosition.y +5){
			
			// A stairs position above 0.5 means the stairs lie to the right, so the player reaches
			// them moving right; otherwise moving left. The stairs x is posEscadas*asw*0.1.
			if(Est.posEscadas[Est.level%3][floor]>0.5f){
				if(transform.localPosition.x +0.1f>Est.posEscadas[Est.level%3][floor]*Est.asw*0.1f){
					escada = true;	
				}
			}else {
				if(transform.localPosition.x-0.1f<Est.posEscadas[Est.level%3][floor]*Est.asw*0.1f){
					escada = true;	
				}
			}
		}
		
		// Holding for more than 0.15 s outside the first part of a slide means standing still; the
		// brake sound plays only on the grounded, non-sliding, off-stairs frame where this starts.
		if(timeMouseDown >0.15f && sliding <0.2f){
			if(!lastParado && onChao>0 && sliding <0
			    && !escada){
				audio.PlayOneShot(freioC);
			}
			
			parado = true;
		}
		
		lastParado = parado;
		
		if(escada){
		anim.Play("subindo"+(tPUp>0 ?"D":string.Empty));	
		
		if(!parado){
		rigidbody.velocity = Vector3.up*18;
		anim.Resume();
		}else {
		rigidbody.velocity *=0;
		anim.Pause();
		}
		
		// While climbing, x is snapped to the stairs column and z to 0.06, and passing 2 units
		// above the floor height moves the player to the next floor.
		transform.localPosition = new Vector3(Est.posEscadas[Est.level%3][floor]*Est.asw*0.1f,
		transform.localPosition.y,0.06f);
		
		if(dados.hFloors[floor] +2 < transform.localPosition.y){
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.06f);
		NextFloor();
				
		escada = false;
		}
		
		}else{
			
		if(!parado || onChao <0){
			// Airborne drift is kept even while holding still, at 0.8 of the ground acceleration.
			if(!jumpFromStairs)rigidbody.velocity += (transform.localScale.x > 0 ? Vector3.right : Vector3.left)*vel*Time.deltaTime*(onChao<0 ? 0.8f :1); 
		}
		
		if(hitting <=0){
		
		if(sliding>0){
			sliding-=Time.deltaTime;
		}else{
		
		// Restores the upright capsule (Y axis) that Slide lays along the X axis.
		mCollider.direction = 1;
		mCollider.center = new Vector3(-0.6f,0,0);
		
		andando=true;
		
		if(!parado){
		anim.Play("andando"+(tPUp>0 ?"D":string.Empty));
		}else {
		anim.Play("parado"+(tPUp>0 ?"D":string.Empty));
		}
		
		}
		}
		
		if(onChao<0){
		// Extra downward acceleration of 140 units/s² while airborne.
		rigidbody.velocity += new Vector3(0,-280f/2,0)*Time.deltaTime;
		}	
	
		}
		
		if(onChao>0){
			timeOnGround+=1;
		}else{
			timeOnGround =0;
			
			// The falling animation waits until the player has been airborne for 0.15 s and is
			// moving down.
			if(onChao<-0.15f){
				if(rigidbody.velocity.y <0 
				   	&& sliding<=0 && hitting <=0){
				anim.Play("caindo"+(tPUp>0 ?"D":string.Empty));
				}
			}
		}
		
		if(Input.GetMouseButton(0) && hitting <= 0){
			timeMouseDown+= Time.deltaTime;
			
			// lastMousePos is zero on the first frame of a press, so no gesture is read until
			// there are two samples. A move of more than 10 pixels in one frame counts: for
			// example, y going from 300 to 285 is a 15-pixel drag down, which slides.
			if(lastMousePos != Vector3.zero && sliding <=0.6f){
				if(onChao>0){
					if(lastMousePos.y-Input.mousePosition.y >10){
						Slide();
					}
					if(lastMousePos.y-Input.mousePosition.y <-10){
						Jump();
					}
				}else if(escada){
					if(lastMousePos.y-Input.mousePosition.y <-10){
						Jump();
					}
					if(lastMousePos.x-Input.mousePosition.x <-10){
						Jump();
					}if(lastMousePos.x-Input.mousePosition.x >10){
						Jump();
					}
				}
			}
			
			lastMousePos = Input.mousePosition;
		}else{
			lastMousePos = Vector3.zero;
			timeMouseDown = 0;
		}
		
		
		// Moves the world root opposite to the player so the player stays at a fixed offset, until
		// the clamps stop the pan at the level edges.
		posT = new Vector3(transform.localPosition.x,transform.localPosition.y,0)*-1- Vector3.up*20;
	
		if(posT.x>Est.sw/2*-0.1f)posT.x = Est.sw/2*-0.1f;
		if(posT.x<(Est.sw/2+(Est.asw-Est.sw))*-0.1f)posT.x= (Est.sw/2+(Est.asw-Est.sw))*-0.1f;
		
		if(posT.y>(Est.sh/2-100)*-0.1f)posT.y = (Est.sh/2-100)*-0.1f;
		if(posT.y<(Est.sh/2+(Est.heightB[Est.level%3]*10-150-Est.sh))*-0.1f)posT.y=(Est.sh/2+(Est.heightB[Est.level%3]*10-150-Est.sh))*-0.1f;
		
		Est.tudo.position = posT;
		
		interf.setInterface(vidas, tempoDecorido, (int)score);
	}

	/// <summary>
	/// Adds a 0.3*vel forward impulse and lays the capsule along X with its centre lowered, so the
	/// player fits under obstacles. onChao is set to 0.08 so the player stays grounded briefly.
	/// </summary>
	void Slide(){
		if(sliding>0)return;

		audio.PlayOneShot(slideC);
		
		anim.Play("slide"+(tPUp>0 ?"D":string.Empty));
		rigidbody.velocity += (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.3f;
		
		sliding = 0.7f;
		
		mCollider.direction = 0;
		mCollider.center = new Vector3(-0.6f,-1.5f,0);
		onChao = 0.08f;
	}
	
	/// <summary>
	/// Jump is refused under a table, in the air, or while rising faster than 50. Setting onChao to
	/// -2 keeps the player airborne until the next ground contact.
	/// </summary>
	void Jump(){
		
		if(escada){
			Esquiva();
			return;
		}
		
		if(underTable >0)return;
		
		if(onChao<=0 )return;

		if(rigidbody.velocity.y >50)return;
		
		audio.PlayOneShot(jumpC);

		anim.Play("pulando"+(tPUp>0 ?"D":string.Empty));
		rigidbody.velocity = Vector3.up*60;
		rigidbody.velocity += (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.5f;
		
		onChao = -2;
	}
	
	float posEsquivaX=0;
	
	/// <summary>
	/// Dodges only after the previous recovery is over and only while at least 2.5 units below the
	/// floor top. Layer 9 is held for the dodge; the target is 4 units to the right when local x
	/// exceeds 50, else to the left.
	/// </summary>
	void Esquiva(){		
		if(timeEsquiva>minTimeEsquiva)return;
		
		if(dados.hFloors[floor]-2.5f < transform.localPosition.y)return;
		
		posEsquivaX = transform.position.x+(transform.localPosition.x>50 ? 1 : -1)*4;
		
		anim.Play("esquiva");
		anim.Resume();
		timeEsquiva = 0.8f;
		rigidbody.velocity *= 0;
		gameObject.layer = 9;
	}
	
	
	
	
	/// <summary>
	/// Called by Hit while climbing: it faces the direction that floor+1 would get from NextFloor,
	/// pushes the player 2 units off the stairs, and sets sliding to 0.5 so the walking pose waits.
	/// </summary>
	void JumpFStairs(){	
		
		rigidbody.velocity = Vector3.up*20;
		transform.localScale = (floor%2==1 ? Vector3.one : new Vector3(-1,1,1))*scale;
		rigidbody.velocity += (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.3f;
		
		transform.position += (transform.localScale.x>0 ? Vector3.right : Vector3.left)*2;
		
		transform.localPosition  = new Vector3(transform.localPosition.x,transform.localPosition.y,0.06f);
		
		jumpFromStairs = true;
		
		escada = false;
		sliding = 0.5f;
		
		onChao = 0;
		
		anim.Resume();
	}
	
	
	
	/// <summary>
	/// tipo 1 is a ball and scores only while powered up; tipo 2 comes from "walter"/"serraC" and
	/// knocks the player up and slightly forward. Any other hit knocks back 1.2*vel, or off the
	/// stairs when climbing. Losing the last life schedules EndGame 0.3 s later.
	/// </summary>
	public void Hit(int tipo=0){

		if(tPUp>0){
			if(tipo == 1){
				bolasDestruidas++;	
				score += ppBola;
				
				audio.PlayOneShot(pontoC);
			}
			
			return;
		
		}
		
		if(hitting<=0){
		audio.PlayOneShot(hitC);	
		
		vidas--;
		hitting = 0.8f;
		anim.Play("hit");
		
		
		if(tipo != 2){
			
			if(escada){
				JumpFStairs();
				
			}else{
			sliding = 0;
			rigidbody.velocity = Vector3.up*15;
			rigidbody.velocity -= (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*1.2f;
			}
		
		}else {
			rigidbody.velocity = Vector3.up*25;
			rigidbody.velocity -= (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*-0.2f;
		}
			
			if(vidas<1){
				print("aaa");
				setTimeout(EndGame, 0.3f);
			}
		}
		
	}
	
	float balaoT = -1;
	
	float onSlider = 0;
	
	GameObject tutoScreen, ultimaScreen;
	string tutoOn;
	
	float bolasDestruidas =0;
	float itensColetados =0;
	
	/// <summary>
	/// Runs every physics step while inside a trigger. Consumed objects are moved to layer 1.
	/// </summary>
	void OnTriggerStay(Collider c){
		if(vidas<=0 || Est.freeze || Est.paused)return;
		
		
		switch(c.gameObject.tag){
		case "toSlide":
			
			// The slide pose is reapplied with 0.08 s timers on every step of contact, so the
			// crouch lasts for the contact plus 0.08 s.
			if(onChao>0){
				anim.PlayFromFrame("slide"+(tPUp>0 ?"D":string.Empty), 3);
				
				sliding = 0.08f;
				mCollider.direction = 0;
				mCollider.center = new Vector3(-0.6f,-1.5f,0);
				onChao = 0.08f;
				underTable  =0.08f;
			}
			
			break;
		case "ignore":
			if(gameObject.layer==0)gameObject.layer = 10;
			abaixo = 0.05f;
			break;
		case "vidaI":
			
			audio.PlayOneShot(powerC);
			
			c.animation.Play("end");
			c.gameObject.layer = 1;
			
			if(vidas < 3)vidas++;
			
			break;
		case "toddy":
			
			audio.PlayOneShot(powerC);
			
			c.animation.Play("end");
			c.gameObject.layer = 1;
			
			powerUp();
			
			break;
		case "esmalte":
			
			audio.PlayOneShot(powerC);
			c.animation.Play("end");
			c.gameObject.layer = 1;
			
			score += ppItem;
			
			itensColetados++;
			
			break;
		case "balao":
			
			if(Est.paused)return;
			
			c.gameObject.layer = 1;
			
			// EndGame sets "tuto" to 1, so tutorial balloons stop appearing after the first
			// finished level. The time scale drops to 0.01 and ChangeTimeScale follows 0.001
			// scaled seconds later.
			if(PlayerPrefs.GetInt("tuto")!=1){
				Est.freeze = true;
				balaoT = 1;
				
				tutoScreen.SetActive(true);
				
				tutoOn = c.gameObject.name;
				
				GameObject.Find("titulo").GetComponent<tk2dSprite>().SetSprite(tutoOn);
				
				tutoScreen.animation[tutoOn].time=0;
				tutoScreen.animation.Play(tutoOn);
				
				Time.timeScale = 0.01f;
				
				setTimeout(ChangeTimeScale, 0.001f);
			}
			
			break;
			
		case "ativa":
			
			c.gameObject.layer = 1;
			
			if(c.name == "balaoEsmalte"){
				c.gameObject.GetComponent<tk2dSprite>().color = Color.white;
				c.gameObject.animation["balaoAparece"].time= 0.1f;
				c.gameObject.animation.Play("balaoAparece");
				
				audio.PlayOneShot(esmalteC);
				
			}
			else {
				if(c.name == "falaSerra")audio.PlayOneShot(serralheriaC);
				else audio.PlayOneShot(walterC);
			}
			
			
			break;
			
		case "setBuraco":
			
			// Takes the text after the first '_', so a trigger named "buraco_3" gives "3"; the
			// name must contain '_'.
			Est.numBuracoSaida = c.gameObject.name.Split('_')[1];
			
			break;
			
		case "walter":
			c.gameObject.layer = 1;
			
			c.transform.parent.animation.Play("walter");
			
			break;
			
		case "tela":
			
			GetComponent<tk2dSprite>().color = new Color(0,0,0,1);
			
			
			break;
		}
	}
	
	void ChangeTimeScale(){
		
		print("a");
		
		// A speed of 100 under timeScale 0.01 plays the tutorial animation at normal real-time
		// speed (100 × 0.01 = 1).
		tutoScreen.animation[tutoOn].speed = 100;
		
		GameObject.Find("marc").GetComponent<tk2dSpriteAnimator>().Play(tutoOn);
	}
	
	void OnTriggerExit(Collider c){
		
		if(hitting>0 && Est.freeze && Est.paused)return;
			
		switch(c.gameObject.tag){
		
		
		
		case "tela":
			
			GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
			
			break;
			
		
			
		}
		
	}
	
	void OnCollisionEnter(Collision c){
		CheckCollision(c);
	}
	
	
	void OnCollisionStay(Collision c){
		CheckCollision(c);
	}
	
	void CheckCollision(Collision c){
		if(Est.freeze && Est.paused)return;
		
		switch(c.gameObject.tag){
		
		// Rollers push the player back on every contact callback, by 0.5 or 1.4, and more on side
		// contacts (normal y below 0.5). onSlider turns off the braking in FixedUpdate.
		case "rollt":
		rigidbody.velocity-=(transform.localScale.x>0 ? Vector3.right : Vector3.left)*0.5f;
		onSlider = 0.05f;
		
		if(c.contacts[0].normal.y <0.5f){
		rigidbody.velocity -= (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.15f;	
		}
		
		onGround(c);
			
			break;
			
		case "rolltt":
		rigidbody.velocity-=(transform.localScale.x>0 ? Vector3.right : Vector3.left)*1.4f;
		onSlider = 0.05f;
		
		if(c.contacts[0].normal.y <0.5f){
		rigidbody.velocity -= (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.15f;	
		}
		
		onGround(c);
		
		break;
		
		
		
		case "chao":
			
			onGround(c);
			
			break;
		case "hit":
			
			
			// These obstacles are disabled after one hit and use the tipo 2 knockback.
			if(c.gameObject.name == "walter" ||c.gameObject.name == "serraC" ){
				c.gameObject.layer = 1;
				Hit(2);
				return;	
			}
			
			Hit();
			
			if(c.gameObject.name == "basse"){
				rigidbody.velocity -= (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.2f;
				c.gameObject.layer = 1;
				// The "basse" obstacle also pushes back, is disabled, and sets Smasher.timetoLayer
				// on its parent to 0.25.
				c.transform.parent.gameObject.GetComponent<Smasher>().timetoLayer =0.25f;
			}
			
			break;
		case "end":
			
			PreFimFase();

			
			anim.Play("parado");
			
			break;
			
		}
		
	}
	
	void onGround(Collision c){
		
		// Contacts whose normal points down (touching from below) do not count as ground.
		if(c.contacts[0].normal.y <0)return;
		
		onChao = 0.05f;
		jumpFromStairs = false;
		
		// Colliders with names longer than two characters are not floors; a steep contact on one
		// bounces the player up and back. One- or two-character names such as "12" are parsed as
		// the floor index.
		if(c.gameObject.name.Length > 2){
			
			if(c.contacts[0].normal.y <0.5f){
				rigidbody.velocity = Vector3.up*13;
				rigidbody.velocity -= (transform.localScale.x>0 ? Vector3.right : Vector3.left)*vel*0.7f;	
			}
			
		return;
		}
		
		floor = int.Parse(c.gameObject.name);
		
		transform.localScale = (floor%2==0 ? Vector3.one : new Vector3(-1,1,1))*scale;
		
	}
	
	void powerUp(){
		Est.freeze=true;
		// A timeScale of 0 stops physics and scaled timers while Update plays the power animation
		// frame by frame.
		Time.timeScale =0;
		
		framePowerUp =1;
		
		powerMusic.Play();
		mainMusic.Pause();
	}
	
	void PreFimFase(){
		
		// fimGame makes the end sequence start once, even though the "end" collision repeats on
		// every contact.
		if(fimGame)return;
	
			
		sprite.color = new Color(1,1,1,1);
		
		Est.freeze = true;
		if(Est.level%3 <2){
		GameObject.Find("balaoFinal").animation.Play("balaoFinal");
		}else{
		GameObject.Find("balaoFinal").animation.Play("balaoFinal");		
		}
			
		rigidbody.velocity = Vector3.down*14;
		fimGame = true;
		anim.Play("parado");
		
		// WaitForSeconds uses scaled time, so after FimFase sets timeScale to 0.8, each later
		// delay runs 1.25 times longer in real time; the 2 s EndGame delay becomes 2.5 s.
		setTimeout(FimFase, 3.9f);	
	}
	
	void FimFase(){
		
		Time.timeScale = 0.8f;
		
		setTimeout(FimFase2, 0.2f);	
		
		audio.PlayOneShot(gorilaC);
	}
	
	void FimFase2(){
		
		GameObject.Find("Gorila").GetComponent<tk2dSpriteAnimator>().Play("jump");

		// Levels 0 and 1 of each group of three end with the partner taken; level 2 plays the
		// final ending and waits 6.6 s before EndGame.
		if(Est.level%3 <2){
		GameObject.Find("Namorada").GetComponent<tk2dSpriteAnimator>().Play("raptada");
			setTimeout(PlayPuloGorila, 0.88f);
		GameObject.Find("estaticos").animation.Play("fimOusado");
		setTimeout(EndGame, 2);
		}else{
			setTimeout(EndGame, 6.6f);
			setTimeout(PlayBeijo, 1f);
			setTimeout(PlayVermelho, 3.5f);
			GameObject.Find("estaticos").animation.Play("fimOusadoFinal");
			transform.position+= new Vector3(0,0,-40);
		}
	}
	
	void PlayPuloGorila(){
		
		audio.PlayOneShot(puloGorilaC);
	}
	
	void PlayBeijo(){
		GameObject.Find("Namorada").GetComponent<tk2dSpriteAnimator>().Play("beijo");
	}
	void PlayVermelho(){
		anim.Play("vermelho");
	}
	
	void EndGame(){
		
		if(vidas == -10 || vidas == 10)return;
		
		if(vidas>0){
		// The time bonus uses whole seconds only, because the cast applies before the multiply.
		score += (int)tempoDecorido*ppTempo;
		score +=vidas*ppVidas;
		
		Est.scoreTotal += score;
		}else{
			
			switch(Est.level%3){
			case 0:
				Est.d_mortefase1++;
			break;
			case 1:
				Est.d_mortefase2++;
			break;
			case 2:
				Est.d_mortefase3++;
			break;
			}
			
			// Deaths are counted both per level%3 and per exact level index.
			Est.mortesgeral[Est.level]++;
			setTimeout(tocaAfofa, 0.9f);
		}
		
		mainMusic.Stop();
		mainMusic.PlayOneShot(vidas>0 ? vitoriaC : derrotaC);

		interf.setInterface(vidas, tempoDecorido, (int)score);
		
		sprite.color = new Color(1f,1f,1f,0f);
		
		Est.freeze = true;
		fimGame = true;
		
		Est.endScreen.SetActive(true);
		
		Transform tr;
		
		tr = Est.endScreen.transform.Find("pontos1");
		tk2dTextMesh txt = tr.GetComponent<tk2dTextMesh>();
		
		txt.text =((int)Est.scoreTotal).ToString();
		
		tr = Est.endScreen.transform.Find("pontos2");
		txt = tr.GetComponent<tk2dTextMesh>();
		
		txt.text =((int)Est.scoreTotal).ToString();
		
		
		tr = Est.endScreen.transform.Find("pontosFase");
		txt = tr.GetComponent<tk2dTextMesh>();
		
		txt.text =((int)score).ToString();
		
		tr = Est.endScreen.transform.Find("numCont");
		txt = tr.GetComponent<tk2dTextMesh>();
		
		txt.text =Est.numContinues.ToString();
		
		
		tr = Est.endScreen.transform.Find("item");
		tk2dSprite itemA = tr.GetComponent<tk2dSprite>();
		if(Est.level%3==0)itemA.SetSprite("esmalte1");
		else if(Est.level%3==1)itemA.SetSprite("aids1");
		else itemA.SetSprite("ticket1");
		
		
		
		// 75.4 s gives mins 1 and secs 15, shown as "1:15"; 9 s shows as "0:09".
		int mins= (int)Mathf.Floor(tempoDecorido/60f);
		int secs= (int)Mathf.Floor(tempoDecorido-mins*60);
		
		string m = ""+mins;
		string s = (secs<10 ? "0" : string.Empty)+secs;
		
		tr = Est.endScreen.transform.Find("pontosBola");
		
		tr.GetComponent<tk2dTextMesh>().text = (bolasDestruidas*ppBola).ToString();
		
		tr = Est.endScreen.transform.Find("pontosItens");
		
		tr.GetComponent<tk2dTextMesh>().text = (itensColetados*ppItem).ToString();
		
		tr = Est.endScreen.transform.Find("bolasDest");
		
		tr.GetComponent<tk2dTextMesh>().text = (int)bolasDestruidas+"";
		
		tr = Est.endScreen.transform.Find("itensCol");
		
		tr.GetComponent<tk2dTextMesh>().text = itensColetados+"";
		
		tr = Est.endScreen.transform.Find("tempoRes");
		
		tr.GetComponent<tk2dTextMesh>().text = m+":"+s;
		
		tr = Est.endScreen.transform.Find("vidas");
		
		tr.GetComponent<tk2dTextMesh>().text = vidas+"";
		
		if(vidas>0){
			tr = Est.endScreen.transform.Find("nextFaseBt");
			tk2dSprite sp = tr.GetComponent<tk2dSprite>();
			
			sp.SetSprite("btSeguir");
			
			tr = Est.endScreen.transform.Find("imgF");
			tk2dSprite spr = tr.GetComponent<tk2dSprite>();
			
			spr.SetSprite(Est.level%3 == 2 ? "imgVitFinal" : "imgVit");
			
			tr = Est.endScreen.transform.Find("pontosTempo");
			
			tr.GetComponent<tk2dTextMesh>().text = ((int)tempoDecorido*ppTempo).ToString();
			
			tr = Est.endScreen.transform.Find("pontosVidas");
			
			tr.GetComponent<tk2dTextMesh>().text = (vidas*ppVidas).ToString();
			
			if(Est.level%3 == 2){
				
				tr = Est.endScreen.transform.Find("nextFaseBt");
				tr.gameObject.name = "ultimaFaseOkBt";
				
			}
			
			int total=0;
			
			// The level index is advanced here, before the end screen is used, so Restart and
			// ContinueGame already point at the next scene: on a win Restart loads the scene of the
			// following level, on a loss the same one.
			Est.level = Est.level+1;
			vidas = 10;
			total =(int) Est.scoreTotal;
			
			if(Est.d_pontos<total){
				Est.d_pontos = total;
			}
		}else{
			tr = Est.endScreen.transform.Find("nextFaseBt");
			tk2dSprite sp = tr.GetComponent<tk2dSprite>();
			
			sp.SetSprite("bigRestartBt");
			
			
			tr = Est.endScreen.transform.Find("imgF");
			tk2dSprite spr = tr.GetComponent<tk2dSprite>();
			
			spr.SetSprite("imgDer");
			
			
			
			tr = Est.endScreen.transform.Find("pontosTempo");
			
			tr.GetComponent<tk2dTextMesh>().text = "-";
			
			tr = Est.endScreen.transform.Find("pontosVidas");
			
			tr.GetComponent<tk2dTextMesh>().text = "-";
			
			// With one continue or fewer, the home button is hidden and the button sprite becomes
			// "bolaBt".
			if(Est.numContinues<=1){
				tr = Est.endScreen.transform.Find("homeBt");
				tr.gameObject.SetActive(false);
				
				
			sp.SetSprite("bolaBt");
			
			}
			
			vidas = -10;
		}
		
		print("IPMAN CHAMANDO SALVA DADOS");
		Est.salvarDadosJson(true);
		
		
		// Marks the tutorial as seen, which turns off later "balao" tutorials.
		PlayerPrefs.SetInt("tuto",1);
	}
	
	public void FimGame(){

		if(framesToEnd >=0)
			return;

		// After a win, vidas is 10, so this goes straight to the comic through ContinueGame;
		// otherwise it spends a continue and starts the 73-frame countdown in Update.
		if(fimGame && vidas >0){
			print("fimGame "+fimGame);
			ContinueGame();
			return;
		}else framesToEnd  =73;
		

		print("hey");

		Est.numContinues--;
	}
	
	public void FimGame2(){
		ultimaScreen.SetActive(true);
	}
	
	void ContinueGame(){
		GameObject hq = (GameObject)Resources.Load("Prefabs/hq");
		
		GameObject childInst = (GameObject)Instantiate(hq,new Vector3(0,0,-9), Quaternion.identity);
		
		// Passes Est.level+1; after a win, Est.level has already been advanced by EndGame.
		childInst.GetComponent<HQ>().setHq(Est.level+1);
		
	}
	
	void NextFloor(){
		floor++;
		
		// Reaching floor 7 sets the Gorila's tRate to 1.5.
		if(floor == 7 ){
			GameObject.Find("Gorila").GetComponent<Gorila>().tRate = 1.5f;
		}
		
		gameObject.layer = 0;
		
		transform.localScale = (floor%2==0 ? Vector3.one : new Vector3(-1,1,1))*scale;
	}
	
	public void Restart(){
		// Scenes repeat every three levels: level 4 loads "game2".
		Application.LoadLevel("game"+(Est.level%3+1));	
	}
	
	
	
AudioClip hitC;
AudioClip jumpC;
AudioClip slideC;
AudioClip powerC;
AudioClip freioC;
AudioClip vitoriaC;
AudioClip derrotaC;
AudioClip gorilaC;
AudioClip puloGorilaC;
AudioClip temapowerupC;
AudioClip pontoC;
AudioClip afofaC;
AudioClip esmalteC;
AudioClip walterC;
AudioClip serralheriaC;

void tocaAfofa(){
		mainMusic.volume= 1.3f;
		mainMusic.PlayOneShot(afofaC);
}
	
	
	void OnApplicationPause(bool _pause)
    {
  		// Unity calls this both on pause and on resume; the listener is muted whenever sound is
  		// off.
  		AudioListener.pause = !Est.som;
		if(Est.audioE)Est.Pause();
	}
	
	
	public void setTimeout(metodo a, float tempo) {
        // The coroutine belongs to this component and waits in scaled time, so the callback is
        // held while timeScale is 0.
        StartCoroutine(SETTIMEOUT(a, tempo));
    }
    public IEnumerator SETTIMEOUT(metodo a, float tempo) {
        yield return new WaitForSeconds(tempo);
        a.Invoke();
    }
}
