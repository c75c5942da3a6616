/*
 * Loops a three-part tutorial demo on unscaled time: a pointer tapping two run buttons in turn, a
 * timing slider that fills and gets tapped, and a pointer switching between right and left
 * buttons. Enabling the object schedules BeginHowToPlay through Invoker, which caches the resting
 * positions and chains MoveStart into HowToPlay. HowToPlay shows one demo per call, rescheduling
 * itself with delay 3.5, and after three demos reveals the skip toggle. The pointer loops
 * reschedule themselves until the parent object is inactive, and then SetDefaultPosition resets
 * counters, flags and pointers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RunningHowToPlay : MonoBehaviour {

	public Toggle DescriptionSkipToggle;
	public Canvas RendaCanvas;
	public Canvas TimingCanvas;
	public Canvas RandLCanvas;
	public Slider timingSlider;
	private bool isTimingSliderMoving;
	public GameObject yubiForRenda;
	public GameObject tapDefaultPos;
	public GameObject runButtonTop;
	public GameObject runButtonBottom;
	public GameObject yubiForTiming;
	public GameObject timingButtonTap;
	public GameObject yubiForRandL;
	public GameObject rightButton;
	public GameObject leftButton;

	public GameObject player;

	private Vector3 rightButtonPos;
	private Vector3 leftButtonPos;
	private Vector3 yubiForRendaPos;
	private Vector3 yubiForTimingPos;
	private Vector3 yubiForRandLPos;

	private int demoCount;
	private int rendaTapCount;
	private int randLTapCount;
	private bool isRunning;

	private Animator animator;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(isTimingSliderMoving)
		{
			// At 50 per unscaled second the slider goes from 0 to 49 in just under a second; the
			// pointer then taps, returns, and the fill restarts from zero, looping until
			// isTimingSliderMoving is cleared.
			timingSlider.value += Time.unscaledDeltaTime * 50;
			if(timingSlider.value >= 49)
			{
				isTimingSliderMoving = false;
				yubiForTiming.transform.DOMoveX(timingButtonTap.transform.position.x, .1f)
					.OnComplete(() => {
					yubiForTiming.transform.DOLocalMove(yubiForTimingPos, .1f)
						.OnComplete(() => {
						timingSlider.value = 0;
						isTimingSliderMoving = true;
					});
				});

			}
		}
	}

	void OnEnable()
	{
		StartHowToPlay();
	}

	public void StartHowToPlay()
	{
		Invoker.InvokeDelayed(BeginHowToPlay,1);
	}

	public void EndDescription()
	{
		SetDefaultPosition();
	}

	private void SetDefaultPosition()
	{
		demoCount = 0;
		rendaTapCount = 0;
		randLTapCount = 0;
		isRunning = false;
		isTimingSliderMoving = false;
		timingSlider.value = 0;
		if(animator)
		{
			animator.SetBool("run", false);
		}
		// Fixed world positions put the pointers back first, so the local positions cached next
		// become the resting spots used by the canvas init methods.
		yubiForRenda.transform.position = new Vector3(960, 211, 0);
		yubiForTiming.transform.position = new Vector3(1155, 169, 0);
		yubiForRandL.transform.position = new Vector3(974, 183, 0);

		yubiForRendaPos = yubiForRenda.transform.localPosition;
		yubiForTimingPos = yubiForTiming.transform.localPosition;
		yubiForRandLPos = yubiForRandL.transform.localPosition;

		RendaCanvas.gameObject.SetActive(true);
		TimingCanvas.gameObject.SetActive(false);
		RandLCanvas.gameObject.SetActive(false);
		yubiForRenda.transform.localPosition = tapDefaultPos.transform.localPosition;
	}

	private void BeginHowToPlay()
	{
		animator = player.GetComponent<Animator>();
		// Unscaled update mode keeps the demo runner animating even when Time.timeScale is zero.
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		RendaCanvas.gameObject.SetActive(true);
		TimingCanvas.gameObject.SetActive(false);
		RandLCanvas.gameObject.SetActive(false);
		yubiForRenda.transform.localPosition = tapDefaultPos.transform.localPosition;

		// Pointer targets are offsets from each button's local position; a right button at (0,0)
		// gives (140,-80).
		rightButtonPos = new Vector3(rightButton.transform.localPosition.x + 140, rightButton.transform.localPosition.y - 80, 0);
		leftButtonPos = new Vector3(leftButton.transform.localPosition.x + 125, leftButton.transform.localPosition.y - 110, 0);

		yubiForRendaPos = yubiForRenda.transform.localPosition;
		yubiForTimingPos = yubiForTiming.transform.localPosition;
		yubiForRandLPos = yubiForRandL.transform.localPosition;

		demoCount = 0;
		rendaTapCount = 0;
		randLTapCount = 0;

		isRunning = false;
		isTimingSliderMoving = false;
		Invoker.InvokeDelayed(MoveStart, 1); 
	}

	private void MoveStart()
	{
		Invoker.InvokeDelayed(HowToPlay, .1f); 
	}

	private void HowToPlay()
	{
		// Once the parent is hidden the chain stops here, and the starting layout is restored for
		// the next enable.
		if(!gameObject.transform.parent.gameObject.activeSelf)
		{
			SetDefaultPosition();
			return;
		}
		if(demoCount >= 3)
		{
			DescriptionSkipToggle.gameObject.SetActive(true);
			return;
		}

		// Each case first hides the canvas of the demo shown before it, with case 0 hiding the
		// left/right one, then starts its own demo.
		switch(demoCount % 3)
		{
			case 0:
			//Renda 
			_randLCanvasInit();
			_rendaHowTo();
			break;

			case 1:
			//Timing 
			_rendaCanvasInit();
			_timingHotTo();
			break;

			case 2:
			//Renda Left Right
			_timingCanvasInit();
			_randLHowTo();
			break;
		}
		demoCount ++;
		Invoker.InvokeDelayed(HowToPlay, 3.5f); 

	}

	private void _randLCanvasInit()
	{
		yubiForRandL.transform.localPosition = yubiForRandLPos;
		RandLCanvas.gameObject.SetActive(false);
	}

	private void _rendaCanvasInit()
	{
		yubiForRenda.transform.localPosition = yubiForRendaPos;
		RendaCanvas.gameObject.SetActive(false);
	}

	private void _timingCanvasInit()
	{
		yubiForTiming.transform.localPosition = yubiForTimingPos;
		TimingCanvas.gameObject.SetActive(false);
	}
	private void _rendaHowTo()
	{
		RendaCanvas.gameObject.SetActive(true);
		Invoker.InvokeDelayed(MoveRendaButton, .1f); 
	}

	private void MoveRendaButton()
	{
		if(!gameObject.transform.parent.gameObject.activeSelf)
		{
			SetDefaultPosition();
			return;
		}
		// Even counts move the pointer to the bottom button and odd counts to the top, with a 0.2
		// delay between moves; only the first call starts the run animation.
		if(rendaTapCount % 2 == 0)
		{
			yubiForRenda.transform.DOMove(runButtonBottom.transform.position, .2f);
		}
		else
		{
			yubiForRenda.transform.DOMove(runButtonTop.transform.position, .2f);
		}
		rendaTapCount ++;
		Invoker.InvokeDelayed(MoveRendaButton, .2f);
		if(!isRunning)
		{
			animator.SetBool("run", true);
			isRunning = true;
		}
	}

	private void _timingHotTo()
	{
		TimingCanvas.gameObject.SetActive(true);
		// When the pointer reaches the tap button, Update starts filling the slider while the
		// pointer slides back to its cached spot.
		yubiForTiming.transform.DOMoveX(timingButtonTap.transform.position.x, .2f)
			.OnComplete(() => {
			isTimingSliderMoving = true;
			yubiForTiming.transform.DOLocalMove(yubiForTimingPos, .2f);
		});
	}

	private void _randLHowTo()
	{
		RandLCanvas.gameObject.SetActive(true);
		Invoker.InvokeDelayed(MoveRandLButton, 0); 
	}

	private void MoveRandLButton()
	{
		if(!gameObject.transform.parent.gameObject.activeSelf)
		{
			SetDefaultPosition();
			return;
		}
		// Even counts target the right button and odd counts the left, and the method reschedules
		// itself until the parent is inactive.
		if(randLTapCount % 2 == 0)
		{
			yubiForRandL.transform.DOLocalMove(rightButtonPos, .2f);
		}
		else
		{
			yubiForRandL.transform.DOLocalMove(leftButtonPos, .2f);
		}
		randLTapCount ++;
		Invoker.InvokeDelayed(MoveRandLButton, .2f);
	}
}
