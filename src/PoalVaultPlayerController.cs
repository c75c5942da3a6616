/*
 * Runs the player's pole vault. It spawns a three-segment pole chain hinged to the player and
 * pushes the player right each physics step while running. Taps then become a launch and a second
 * boost, whose speeds come from run speed and player stats. State goes from Ready to Playing,
 * Jumping, JumpPoleReverse and JumpUping, with Crear and Miss set by PoleCrear and PoalMiss. 3.5
 * seconds after launch, PlayerMissJudge reports a hit or a clear to gameController.
 * SetStartPosition followed by RestartJump prepares another attempt.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class PoalVaultPlayerController : MonoBehaviour {

        public Sprite normalSprite;
        public Sprite jumpSprite;
        SpriteRenderer renderer;

        /// <summary>
        /// PlayerMissJudge counts Jumping, JumpPoleReverse, JumpUping and Miss as a hit, and Ready,
        /// Playing and Crear as a clear.
        /// </summary>
        enum State {Ready, Playing, Jumping, JumpPoleReverse, JumpUping, Crear, Miss};
        float speed;
        public Slider SpeedSlider;
        public Text SpeedText;

        /// <summary>
        /// Needs at least two slots. Start and SetStartPosition overwrite index 0 with the middle
        /// segment and index 1 with the end segment, so the first segment is left out of the loops
        /// over this list.
        /// </summary>
        public PoalController[] poleList;
        public PoleVaultGameController gameController;
        PlayerRun commonRun;

        Rigidbody2D rgbd2D;
        HingeJoint2D hJoint2D;
        Animator animator;

        /// <summary>
        /// Refers to the same segment as poleList[1] after setup. PlayerJump and PlayerJumpUp drive
        /// it through StartPoal and stopPoal.
        /// </summary>
        public PoalController poal;

        /// <summary>
        /// Set by the first accepted PlayerJump. While set, FixedUpdate stops the running push and
        /// later taps go to the jump-up branch.
        /// </summary>
        bool isJumpStart;
        bool isGameStart;
        /// <summary>
        /// Gate for PlayerJump: set by PoleDown and cleared after the jump-up. Taps before PoleDown
        /// and after the jump-up do nothing.
        /// </summary>
        bool isPoleDown;
        /// <summary>
        /// Becomes true 0.2 seconds after launch through CanJumpUp, so taps in that window are
        /// ignored.
        /// </summary>
        bool canJumpUp;

        bool startWalk;

        public GameObject pole1;
        public GameObject pole2;
        public GameObject pole3;

        public GameObject DescriptionCanvas;

        Vector2 startPos;
        Quaternion startRotation;
        /// <summary>
        /// Captured in Awake and written back by SetStartPosition.
        /// </summary>
        Vector2 startAnchor;

        State state;

        /// <summary>
        /// Set to 0 in Start and decremented by FixedUpdate while JumpUping. It is applied to the
        /// rotation only while it is not negative.
        /// </summary>
        float rotateAngle;

        /// <summary>
        /// Run speed times 64, fixed at launch and reused by the jump-up.
        /// </summary>
        float jumpPower;
        float jumpBasePower;
        float jumpUpBasePower;

        float defaultSpeed;

        /// <summary>
        /// True only for the object named player. It gates the speed slider and text updates, so
        /// those must be assigned on that object.
        /// </summary>
        bool isMainGame;
        /// <summary>
        /// Runs before Start, so the reset position and anchor are taken before any physics step
        /// moves the body.
        /// </summary>
        void Awake(){
                startPos = transform.position;
                startAnchor = GetComponent<HingeJoint2D>().connectedAnchor;
        }
	// Use this for initialization
	void Start () {
                commonRun = GetComponent<PlayerRun>();
                rgbd2D = GetComponent<Rigidbody2D>();
                animator = GetComponent<Animator>();
                renderer = GetComponent<SpriteRenderer>();
                renderer.sprite = normalSprite;
                hJoint2D = GetComponent<HingeJoint2D>();
                // The hinge's upper limit starts at 0. PoleDown later sets it to -50, and
                // SetStartPosition puts it back to 0.
                JointAngleLimits2D jointAngleLimit = hJoint2D.limits;
                jointAngleLimit.max = 0f;
                hJoint2D.limits = jointAngleLimit;
                rotateAngle = 0f;
                if(gameObject.name == "player"){
                        isMainGame = true;
                }
                state = State.Ready;
                if(gameObject.name == "player"){
                        // Three prefabs loaded by path form the chain: the player hinges to pole1,
                        // pole2 to pole1 and pole3 to pole2.
                        GameObject polePrefab = ResourceCache.Load("PoleVault/poleOneImage1");
                        GameObject polePrefab2 = ResourceCache.Load("PoleVault/poleOneImage2");
                        GameObject polePrefab3 = ResourceCache.Load("PoleVault/poleOneImage3");

                        if(gameObject.name == "player"){
                                pole1 =  Instantiate(polePrefab, new Vector3(-5.05f,-2.35f,0), Quaternion.Euler (0,0,-90));
                                pole2 =  Instantiate(polePrefab2, new Vector3(-2.72f,-2.34f,0), Quaternion.Euler (0,0,-90));
                                pole3 =  Instantiate(polePrefab3, new Vector3(-0.44f,-2.34f,0), Quaternion.Euler (0,0,-90));
                        }else{
                                pole1 =  Instantiate(polePrefab, new Vector3(-5.881f,-0.888f,0), Quaternion.Euler (0,0,-90));
                                pole2 =  Instantiate(polePrefab2, new Vector3(-3.551f,-0.878f,0), Quaternion.Euler (0,0,-90));
                                pole3 =  Instantiate(polePrefab3, new Vector3(-1.271f,-0.878f,0), Quaternion.Euler (0,0,-90));

                                pole1.transform.parent = DescriptionCanvas.transform;
                                pole2.transform.parent = DescriptionCanvas.transform;
                                pole3.transform.parent = DescriptionCanvas.transform;
                                // These world positions are set after parenting to
                                // DescriptionCanvas, so they replace the spawn positions given to
                                // Instantiate.
                                pole1.transform.position = new Vector3(194.119f,-2.349975f,0);
                                pole2.transform.position = new Vector3(196.449f,-2.349975f,0);
                                pole3.transform.position = new Vector3(198.729f,-2.349975f,0); 
                        }

                        hJoint2D.connectedBody = pole1.GetComponent<Rigidbody2D>();
                        poleList[0] = pole2.GetComponent<PoalController>();
                        poleList[1] = pole3.GetComponent<PoalController>();
                        poal = pole3.GetComponent<PoalController>();
                        pole2.GetComponent<HingeJoint2D>().connectedBody = pole1.GetComponent<Rigidbody2D>();
                        pole3.GetComponent<HingeJoint2D>().connectedBody = pole2.GetComponent<Rigidbody2D>();

                        // All four bodies are simulated from the start. SetStartPosition turns the
                        // player's body off again until RestartJump.
                        rgbd2D.simulated = true;
                        pole1.GetComponent<Rigidbody2D>().simulated = true;
                        pole2.GetComponent<Rigidbody2D>().simulated = true;
                        pole3.GetComponent<Rigidbody2D>().simulated = true;
                }
	}

        void FixedUpdate(){
                // Adds a rightward force of 4 every physics step while running, so speed keeps
                // building until the first jump.
                if(!isJumpStart && state == State.Playing){
                        rgbd2D.AddForce(Vector2.right * 4f);
                        if(isMainGame){
                                // Speed is the velocity magnitude shown with three decimals, e.g.
                                // 5.25 becomes "5.250 cm/sec".
                                speed = rgbd2D.velocity.magnitude;
                                SpeedText.text = speed.ToString("F3") + " cm/sec";
                                SpeedSlider.value = speed;
                        }
                }
                if(state == State.JumpUping){
                        // Starting from 0, the first decrement already makes the angle negative,
                        // so the rotation line is skipped unless rotateAngle was set higher.
                        rotateAngle--;
                        if(rotateAngle >= 0){
                                transform.rotation = Quaternion.Euler(0,0,rotateAngle);
                        }
                }
        }

        //스타트
	public void StartRunning(){
                // SetStartPosition restores the rotation recorded here.
                startRotation = transform.rotation;
                state = State.Playing;
                _unsetAnimator("readyStart");
                _setAnimator("runWithStick");
                _setJumpPower();
	}

        /// <summary>
        /// Reads the base launch and boost powers from SetPlayerStatus and scales them by item
        /// type. Type 7 gives x1.05 and x1.10, type 8 gives x1.10 and x1.20, and any other type
        /// leaves them as read. E.g. with type 8, bases of 40 and 40 become 44 and 48.
        /// </summary>
        void _setJumpPower(){
                jumpBasePower = SetPlayerStatus.Instance.GetPoleVaultJumpPower();
                jumpUpBasePower = SetPlayerStatus.Instance.GetPoleVaultJumpUpPower();
                if(AllGameDifinition.gameItemType == 7){
                        jumpBasePower *= 1.05f;
                        jumpUpBasePower *= 1.10f;
                }
                else if(AllGameDifinition.gameItemType == 8){
                        jumpBasePower *= 1.10f;
                        jumpUpBasePower *= 1.20f;
                }
                Debug.Log("jumpBasePower : " + jumpBasePower);
                Debug.Log("jumpUpBasePower : " + jumpUpBasePower);
        }

        //연타
        public void PlayerJump(){
                if(!isPoleDown){
                        return;
                }
                //점프
                if(!isJumpStart){
                        // Speed has to be read before the velocity is zeroed below, or jumpPower
                        // would be 0.
                        jumpPower = rgbd2D.velocity.magnitude * 64f;
                        isJumpStart = true;
                        commonRun.SetRunningStatus(false);
                        state = State.Jumping;
                        // Releasing all constraints lets the body turn with the 170-degree Rotate
                        // that follows.
                        rgbd2D.constraints = RigidbodyConstraints2D.None;
                        transform.Rotate(new Vector3 (0, 0, 170));
                        StartCoroutine(CanJumpUp());
                        poal.StartPoal();
                        // The run's momentum is cleared so that only moveVector sets the launch
                        // velocity.
                        rgbd2D.velocity = Vector3.zero;
                        Debug.Log("jumpPower : "+ jumpPower);
                        Vector2 moveVector;
                        // Worked example: a run speed of 6 gives jumpPower 384. With jumpBasePower
                        // 50, the launch speed is 50 * 384 / 1250 = 15.36.
                        float calJumpPower = jumpBasePower * (jumpPower / 1250);
                        Debug.Log("jumpPower2 : "+ calJumpPower);
                        // Description mode uses a fixed launch speed instead of the run-based one.
                        if(AllGameDifinition.isPoleVaultDescription){
                                calJumpPower = 19.140050f;
                        }
                        // The direction is a fixed angle in radians, so the resulting velocity's
                        // magnitude equals calJumpPower.
                        moveVector.x = Mathf.Cos(2.0071287f) * calJumpPower;
                        moveVector.y = Mathf.Sin(2.0071287f) * calJumpPower;
                        rgbd2D.velocity = moveVector;
                        // Calls the game controller's ReversePole handler by SendMessage. The body
                        // then shows the jump sprite and swaps its circle collider for the box
                        // collider, which SetStartPosition swaps back.
                        gameController.SendMessage("ReversePole");
                        _unsetAnimator("runWithStick");
                        renderer.sprite = jumpSprite;
                        GetComponent<CircleCollider2D>().enabled = false;
                        GetComponent<BoxCollider2D>().enabled = true;
                        // The judge starts once per launch, because this branch runs only while
                        // isJumpStart is false.
                        StartCoroutine(PlayerMissJudge());
                }
                //점프 업
                else if(canJumpUp){
                        PlayerJumpUp(jumpPower);
                        isPoleDown = false;
                }
        }

        /// <summary>
        /// Closes every listed segment's hinge limit and advances Jumping to JumpPoleReverse. It
        /// then replaces the velocity with a fixed-angle boost of jumpUpBasePower * 1.3 (e.g. 40
        /// gives 52) and turns the body another 170 degrees. PlayerJumpUp reaches JumpUping only if
        /// this ran first.
        /// </summary>
        public void reversePowerUp(){
                foreach(PoalController pole in poleList){
                        pole.PoleReverse();
                }
                if(state == State.Jumping){
                        state = State.JumpPoleReverse;
                }
                Debug.Log("reverse jump2 : " + jumpUpBasePower);
                Vector2 moveVector;
                if(AllGameDifinition.isPoleVaultDescription){
                        moveVector.x = Mathf.Cos(1.5707964f) * 10.767718f;
                        moveVector.y = Mathf.Sin(1.5707964f) * 10.767718f;
                }else{
                        moveVector.x = Mathf.Cos(1.8325957f) * jumpUpBasePower *1.3f;
                        moveVector.y = Mathf.Sin(1.8325957f) * jumpUpBasePower *1.3f;
                }
                rgbd2D.velocity = moveVector;
                transform.Rotate(new Vector3 (0, 0, 170));
        }

        /// <summary>
        /// Waits 3.5 seconds, then calls PoleHit or PoleClearAndNextPlay on gameController
        /// depending on the state at that moment.
        /// </summary>
        IEnumerator PlayerMissJudge(){
                yield return new WaitForSeconds(3.5f);
                Debug.Log("miss ? : " + state);
                if(state == State.Jumping || state == State.JumpUping || state == State.Miss || state == State.JumpPoleReverse){
                        gameController.PoleHit();
                }else{
                        gameController.PoleClearAndNextPlay();
                }
        }

        /// <summary>
        /// Detaches the player by disabling its hinge, stops the end segment and disables the
        /// listed segments' colliders. It then sets a fixed-angle velocity of jumpUpBasePower *
        /// jumpPower / 2000, e.g. 40 * 384 / 2000 = 7.68.
        /// </summary>
        public void PlayerJumpUp(float jumpPower){
                hJoint2D.enabled = false;
                poal.stopPoal();
                foreach(PoalController pole in poleList){
                        pole.ColliderDisable();
                }
                if(state == State.JumpPoleReverse){
                        state = State.JumpUping;
                }
                Vector2 moveVector;
                float calJumpPower = jumpUpBasePower  * (jumpPower / 2000);
                // This force uses the computed power even in description mode, because the fixed
                // value is substituted only afterwards, for the velocity.
                rgbd2D.AddForce(Vector2.right * calJumpPower);
                Debug.Log("jump up : " + calJumpPower);
                if(AllGameDifinition.isPoleVaultDescription){
                        calJumpPower = 7.397823f;
                }
                moveVector.x = Mathf.Cos(1.3089969f) * calJumpPower;
                moveVector.y = Mathf.Sin(1.3089969f) * calJumpPower;
                rgbd2D.velocity = moveVector;
        }

        /// <summary>
        /// Lets the game controller allow running after 0.5 seconds through CanRunning, and calls
        /// ReadyStart on each listed segment.
        /// </summary>
        public void StartAction(){
                StartCoroutine(CanRunning());
                foreach(PoalController pole in poleList){
                        pole.ReadyStart();
                }
        }

        IEnumerator GoHandUp(){
                yield return new WaitForSeconds(1.0f);
                animator.SetBool("handUp", true);
        }
        /// <summary>
        /// Ends the hand-up animation, starts the walk-in animation and marks startWalk.
        /// </summary>
        public void StopHandUpAnimation(){
                _unsetAnimator("handUp");
                _setAnimator("startWalk");
                startWalk = true;
        }
        /// <summary>
        /// Switches from walking to the ready pose and snaps the player to x = -6.81, keeping y and
        /// setting z to 0. Running is allowed 0.5 seconds later through CanRunning.
        /// </summary>
        public void StopStartAnimation(){
                _unsetAnimator("startWalk");
                _setAnimator("readyStart");
                startWalk = false;
                transform.position = new Vector3(-6.81f, transform.position.y, 0f);
                StartCoroutine(CanRunning());
        }

        IEnumerator CanRunning(){
                yield return new WaitForSeconds(0.5f);
                gameController.CanStartRunning();
        }

        IEnumerator CanJumpUp(){
                yield return new WaitForSeconds(0.2f);
                canJumpUp = true;
        }

        /// <summary>
        /// Sets the player's hinge max to -50 and passes PoleDown to each listed segment, which
        /// picks its own limit by poalPosition. Setting isPoleDown here is what makes PlayerJump
        /// accept taps.
        /// </summary>
        public void PoleDown(){
                isPoleDown = true;
                JointAngleLimits2D jointAngleLimit = hJoint2D.limits;
                jointAngleLimit.max = -50f;
                hJoint2D.limits = jointAngleLimit;
                foreach(PoalController pole in poleList){
                        pole.PoleDown();
                }
        }

        /// <summary>
        /// Marks a clear only from Jumping or JumpUping; from JumpPoleReverse or any other state
        /// the call has no effect. 1.5 seconds after a clear, a downward force of 300 is added.
        /// </summary>
        public void PoleCrear(){
                Debug.Log("pole clear : " + state);
                if(state == State.Jumping || state == State.JumpUping){
                        state = State.Crear;
                        StartCoroutine(ClearAndDown());
                        return;
                }
        }

        IEnumerator ClearAndDown(){
                yield return new WaitForSeconds(1.5f);
                rgbd2D.AddForce(Vector2.down * 300f);
        }

        /// <summary>
        /// Miss overrides Crear, so a miss reported after a clear still makes PlayerMissJudge
        /// report a hit.
        /// </summary>
        public void PoalMiss(){
                if(state == State.Jumping || state == State.JumpUping || state == State.Crear){
                        state = State.Miss;
                }
        }

        /// <summary>
        /// Removes gravity and velocity and freezes position and rotation, so the body stays where
        /// it landed until SetStartPosition resets the constraints to rotation only.
        /// </summary>
        public void Landing(){
                rgbd2D.gravityScale = 0;
                rgbd2D.velocity = Vector2.zero;
                rgbd2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        }

        /// <summary>
        /// Prepares another attempt. Simulation is turned off, colliders and pose are restored, the
        /// old segments are deactivated and a fresh chain is spawned and wired as in Start. Hinge,
        /// state and jump flags are then reset. RestartJump must follow to reconnect pole1 and
        /// resume simulation.
        /// </summary>
        public void SetStartPosition(){

                rgbd2D = GetComponent<Rigidbody2D>();
                hJoint2D = GetComponent<HingeJoint2D>();
                rgbd2D.simulated = false;
                rgbd2D.constraints = RigidbodyConstraints2D.FreezeRotation;
                GetComponent<CircleCollider2D>().enabled = true;
                GetComponent<BoxCollider2D>().enabled = false;
                transform.position = startPos;
                transform.rotation = startRotation;

                pole1.gameObject.SetActive(false);
                pole2.gameObject.SetActive(false);
                pole3.gameObject.SetActive(false);

                GameObject polePrefab = ResourceCache.Load("PoleVault/poleOneImage1");
                GameObject polePrefab2 = ResourceCache.Load("PoleVault/poleOneImage2");
                GameObject polePrefab3 = ResourceCache.Load("PoleVault/poleOneImage3");

                if(gameObject.name == "player"){
                        pole1 =  Instantiate(polePrefab, new Vector3(-5.05f,-2.35f,0), Quaternion.Euler (0,0,-90));
                        pole2 =  Instantiate(polePrefab2, new Vector3(-2.72f,-2.34f,0), Quaternion.Euler (0,0,-90));
                        pole3 =  Instantiate(polePrefab3, new Vector3(-0.44f,-2.34f,0), Quaternion.Euler (0,0,-90));
                }else{
                        pole1 =  Instantiate(polePrefab, new Vector3(-5.881f,-0.888f,0), Quaternion.Euler (0,0,-90));
                        pole2 =  Instantiate(polePrefab2, new Vector3(-3.551f,-0.878f,0), Quaternion.Euler (0,0,-90));
                        pole3 =  Instantiate(polePrefab3, new Vector3(-1.271f,-0.878f,0), Quaternion.Euler (0,0,-90));

                        pole1.transform.parent = DescriptionCanvas.transform;
                        pole2.transform.parent = DescriptionCanvas.transform;
                        pole3.transform.parent = DescriptionCanvas.transform;
                        pole1.transform.position = new Vector3(194.119f,-2.349975f,0);
                        pole2.transform.position = new Vector3(196.449f,-2.349975f,0);
                        pole3.transform.position = new Vector3(198.729f,-2.349975f,0); 
                }

                hJoint2D.connectedBody = pole1.GetComponent<Rigidbody2D>();
                poleList[0] = pole2.GetComponent<PoalController>();
                poleList[1] = pole3.GetComponent<PoalController>();
                poal = pole3.GetComponent<PoalController>();
                pole2.GetComponent<HingeJoint2D>().connectedBody = pole1.GetComponent<Rigidbody2D>();
                pole3.GetComponent<HingeJoint2D>().connectedBody = pole2.GetComponent<Rigidbody2D>();

                hJoint2D.enabled = true;
                JointAngleLimits2D jointAngleLimit = hJoint2D.limits;
                jointAngleLimit.max = 0f;
                hJoint2D.limits = jointAngleLimit;
                // The connected body is cleared and the anchor is put back to its Awake value.
                // RestartJump attaches pole1 again.
                hJoint2D.connectedBody = null;
                hJoint2D.connectedAnchor = startAnchor;
                state = State.Ready;
                isJumpStart = false;
                isPoleDown = false;
                canJumpUp = false;
        }

        /// <summary>
        /// Meant to follow SetStartPosition. It restores gravity 1, reactivates the three segments,
        /// reattaches the hinge to pole1 and re-enables simulation on the player and each segment.
        /// </summary>
        public void RestartJump(){
                rgbd2D.gravityScale = 1;
                pole1.gameObject.SetActive(true);
                pole2.gameObject.SetActive(true);
                pole3.gameObject.SetActive(true);
                hJoint2D.connectedBody = pole1.GetComponent<Rigidbody2D>();
                rgbd2D.simulated = true;
                pole1.GetComponent<PoalController>().RestartJump();
                pole2.GetComponent<PoalController>().RestartJump();
                pole3.GetComponent<PoalController>().RestartJump();
        }

        IEnumerator ConnectFalse(){
                yield return new WaitForSeconds(1.0f);
                hJoint2D.autoConfigureConnectedAnchor = false;
        }

        /// <summary>
        /// _setAnimator and _unsetAnimator set a named Animator bool parameter to true or false.
        /// </summary>
        void _setAnimator(string value){
                animator.SetBool(value, true);
        }

        void _unsetAnimator(string value){
                animator.SetBool(value, false);
        }
}
