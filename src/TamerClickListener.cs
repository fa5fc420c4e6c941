/*
 * Turns single-touch input in the lobby into reactions. Update polls the first touch, raycasts it
 * up to 100 units from the main camera, and routes the Began phase to TouchStart and the Ended
 * phase to TouchEnd. Touches count only while NGUI reports the full-screen ScreenDrag object as
 * hovered, so taps over other UI are ignored. TouchStart plays tamer and creature animations and,
 * when no 02_BattleSettingObj exists, reacts to the floor, tree, owl and balloon; TouchEnd opens
 * the post popup. tamerClickable and the lobby manager's _owlClickable block overlapping
 * animations until coroutines reset them.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
public class TamerClickListener : MonoBehaviour {
	
	/// <summary>
	/// Particle prefabs are loaded once from Resources and instantiated for each tap on the floor
	/// or tree.
	/// </summary>
	private GameObject _robyStone;
	private GameObject _robyleaf;
	
	/// <summary>
	/// Animations chosen at random on a tamer tap; index 0 also plays a character sound and
	/// restarts a particle.
	/// </summary>
	readonly string[] _animationArr = {"event01", "event02", "event03"};
	bool _mouseState = false;
	bool case_opend = true;
	public Animation _tamerAni;
	/// <summary>
	/// Cleared while a tap animation plays, so further taps on the tamer are ignored until it ends.
	/// </summary>
	public bool tamerClickable = true;
	
	private void Awake(){
		_robyStone =(GameObject)Resources.Load("particles/robystone");
		_robyleaf = (GameObject)Resources.Load("particles/robyleaf");
		// Each child's event01 particle object starts inactive, so it shows only after a tap
		// restarts it.
		for( int i=0; i < transform.childCount; i++ )
		{
			if (transform.GetChild(i).FindChild("event01" ) != null) 
		   {
				transform.GetChild(i).FindChild("event01" ).gameObject.SetActive( false );
			}
		}
	}
	
	void TouchStart(RaycastHit touchHit){
		if (UICamera.hoveredObject != GameObject.Find ("ScreenDrag"))
			return;
		if (UICamera.hoveredObject == GameObject.Find ("tamerDetailExplain"))
			return;
		
		if (touchHit.transform.name.Contains ("Tamer")) {
			StartCoroutine (WaitForAnimation (touchHit.transform));
		}
		// A creature hit needs a CreatureDrag component to run its random animation.
		if(touchHit.transform.name.Contains("Creature") && touchHit.transform.GetComponent<CreatureDrag>()!=null){
			StartCoroutine(touchHit.transform.GetComponent<CreatureDrag>().StartAnimationByRnadom());
		}
		
		
		if (GameObject.Find ("02_BattleSettingObj") == null) {
			if (touchHit.transform.name.Equals ("floor")) {
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("board_common_dirt_poke_2", 0.001f, 1f));
				GameObject particle = (GameObject)Instantiate(_robyStone, touchHit.point, Quaternion.identity);
				// Each spawned particle is destroyed after 2 s on the floor or 3 s on the tree.
				Destroy(particle, 2f);
			}
			else if (touchHit.transform.name.Equals ("Tree")) {
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_LobBack_Tree", 0.001f, 1f));
				GameObject particle = (GameObject)Instantiate(_robyleaf, touchHit.point, Quaternion.identity);
				Destroy(particle, 3f);
				
				Animation ani = touchHit.transform.GetComponent<Animation> ();
				ani.Play ("click");
			}
			else if (touchHit.transform.name.Equals ("robi_buong")) {
				// _owlClickable is cleared before the coroutine starts, so taps during the flight
				// are ignored until WaitForOwlAnimation sets it again.
				if (Singleton<LobbySceneManager>.GetInstance._owlClickable == true) {
					Singleton<LobbySceneManager>.GetInstance._owlClickable = false;
					StartCoroutine (WaitForOwlAnimation ());
				}
			}else if(touchHit.transform.name.Equals("balloon")){
				// Reuses the parent's AdBalloonManager, or adds one on the first touch, then
				// forwards the tap.
				var adManager = touchHit.transform.parent.GetComponent<AdBalloonManager>();
				if(adManager != null){
					touchHit.transform.parent.GetComponent<AdBalloonManager>().OnTouchBalloon();
				}
				else{
					var manager = touchHit.transform.parent.gameObject.AddComponent<AdBalloonManager>();
					manager.OnTouchBalloon();
				}
			}
			
			if(UICamera.hoveredObject != null && UICamera.hoveredObject!=GameObject.Find("[06-07]Input")){
				StartCoroutine(checkKeyboard());
			}
		}
	}

	/// <summary>
	/// Hides the current tamer model's event01 particle, stops any tap animation, returns to wait01
	/// and re-enables taps even if a tap animation was still running.
	/// </summary>
	public void ChangeTamer(){
		if(_tamerAni !=null){
		Singleton<ResourceManager>.GetInstance.Tamer3DObj[(int)Singleton<GameData>.GetInstance.tamerIndex].transform.FindChild(_animationArr[0]).gameObject.SetActive(false);
		_tamerAni.Stop();
		_tamerAni.Play("wait01");
		tamerClickable = true;
		}
	}

	IEnumerator checkKeyboard(){
		yield return new WaitForSeconds(1);
		yield return null;
	}

	IEnumerator WaitForOwlAnimation(){
		Animation anim = GameObject.Find ("robi_buong").GetComponent<Animation> ().animation;
		anim.wrapMode = WrapMode.Once;
		// jump cross-fades in over 0.5 s, with fly and then landing queued behind it. The wait is
		// the three clip lengths summed, so clips of 1, 2 and 1 s give 4 s.
		anim.CrossFadeQueued("jump", 0.5f, QueueMode.PlayNow);
		anim.PlayQueued("fly", QueueMode.CompleteOthers);
		anim.PlayQueued("landing", QueueMode.CompleteOthers);
		float _playTime = anim.GetClip("jump").length + anim.GetClip("fly").length + anim.GetClip("landing").length;
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Mail_TouchEvent", 0.001f, 1f));
		yield return new WaitForSeconds(_playTime);
		Singleton<LobbySceneManager>.GetInstance._owlClickable = true;
		StartCoroutine(Singleton<LobbySceneManager>.GetInstance.CheckOwlAni());
	}
	
	IEnumerator WaitForAnimation(Transform tamerTrans){
		// The whole body is skipped while another tap animation is running.
		if(tamerClickable){
			_tamerAni = tamerTrans.GetComponent<Animation> ();
			tamerClickable = false;
		// Random.Range with ints excludes the maximum, giving 0 to 2. The sound name uses
		// one-based numbers, so a tamer index of 1 and a roll of 2 give char2_motion_3.
		int ranAni = Random.Range(0, _animationArr.Length);
		string animationName = _animationArr [ranAni];
		string soundName = "char" + ((int)Singleton<GameData>.GetInstance.tamerIndex+1) + "_motion_" + (ranAni+1);
		Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot(soundName, true, false, 0.001f));
		_tamerAni.Play(animationName);
		if(animationName.Equals(_animationArr[0])){
			switch(Singleton<GameData>.GetInstance.tamerIndex){
			case GameElements.en_character.Ellun:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardEffect_CharacterCard_1", 0.001f, 1f));
				break;
			case GameElements.en_character.Ruby:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardEffect_CharacterCard_2", 0.001f, 1f));
				break;
			case GameElements.en_character.Stony:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardEffect_CharacterCard_3", 0.001f, 1f));
				break;
			case GameElements.en_character.Kir:
				StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("CardEffect_CharacterCard_4", 0.001f, 1f));
				break;
			}
			// Stopping, rewinding with Simulate(0) and toggling the object off and on restarts the
			// event01 particle from its beginning.
			Singleton<ResourceManager>.GetInstance.Tamer3DObj[(int)Singleton<GameData>.GetInstance.tamerIndex].transform.FindChild(_animationArr[0]).GetComponent<ParticleSystem>().Stop();
			Singleton<ResourceManager>.GetInstance.Tamer3DObj[(int)Singleton<GameData>.GetInstance.tamerIndex].transform.FindChild(_animationArr[0]).GetComponent<ParticleSystem>().Simulate(0);
			Singleton<ResourceManager>.GetInstance.Tamer3DObj[(int)Singleton<GameData>.GetInstance.tamerIndex].transform.FindChild(_animationArr[0]).gameObject.SetActive(false);
			Singleton<ResourceManager>.GetInstance.Tamer3DObj[(int)Singleton<GameData>.GetInstance.tamerIndex].transform.FindChild(_animationArr[0]).gameObject.SetActive(true);
		}
		// Polls each frame until the clip ends, then returns to the idle wait01 clip and allows
		// taps again.
		while(_tamerAni.isPlaying){
			yield return null;
		}
		tamerClickable = true;
		_tamerAni.Play("wait01");
		}
	}
	
	void TouchMove(RaycastHit hit){
		
	}
	
	public void TouchEnd(RaycastHit hit){
		if (UICamera.hoveredObject != GameObject.Find ("ScreenDrag"))
			return;
		
		// The post popup opens only when no PopUp_Post clone exists, so repeated taps don't stack
		// popups.
		if (hit.transform.name.Equals ("robi_mailbox")) {
			if (GameObject.Find ("PopUp_Post(Clone)") == null) {
				
				GameObject.Find ("MainLobbyUI").GetComponent<LobbySceneManager>().OnButtonDown_Post();
			}
		}
	}
	
	void TouchControl(){
		
		if (Camera.main == null) {
			return;
		}
		
		if (Input.touchCount == 1)
		{
			Ray tTouchRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit tTouchHit;
			
			if( Physics.Raycast(tTouchRay, out tTouchHit, 100.0f))
			{
				if( Input.GetTouch(0).phase == TouchPhase.Began )
				{
					TouchStart( tTouchHit );
				}
				else if( Input.GetTouch(0).phase == TouchPhase.Moved )
				{
					TouchMove( tTouchHit );
				}
				else if( Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					TouchEnd( tTouchHit );
				}
			}
		}
	}
	
	/// <summary>
	/// Mouse counterpart of TouchControl. _mouseState stays true between button down and up, so
	/// TouchMove gets a raycast on every held frame.
	/// </summary>
	void ClickControl(){
		
		if (Camera.main == null) {
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			_mouseState = true;
			Ray tTouchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit tTouchHit;
			
			if( Physics.Raycast(tTouchRay, out tTouchHit, 100.0f))
			{
				TouchStart( tTouchHit );
			}
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			_mouseState = false;
			Ray tTouchRay =  Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit tTouchHit;
			
			if( Physics.Raycast(tTouchRay, out tTouchHit, 100.0f))
			{
				TouchEnd( tTouchHit );
			}
		}
		
		if( _mouseState )
		{
			Ray tTouchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit tTouchHit;
			
			if( Physics.Raycast(tTouchRay, out tTouchHit, 100.0f))
			{
				TouchMove( tTouchHit );
			}
		}
	}
	
	/// <summary>
	/// Only touch input is polled each frame.
	/// </summary>
	void Update () {
		TouchControl();
	}
}
