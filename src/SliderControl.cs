/*
 * A two-state toggle switch. Clicking flips the state, and SetActive swaps the background sprite
 * and the visible on/off label at once. Update slides the knob toward the matching position each
 * frame. FastActive does the same but also snaps the knob into place, so a state can be set
 * without animation.
 */
using UnityEngine;
using Language;

public class SliderControl : MonoBehaviour
{
	public tk2dUIItem Button;
	public tk2dSprite ButtonImage;
	public TextMeshController TextOn;
	public TextMeshController TextOff;
	public tk2dSprite Background;
	private bool IsActive;
	private string[] RusText = { "вкл", "выкл" };
	private string[] EngText = { "on", "off" };

	private Vector3 OffPos = new Vector3(1.48f, 0f, 0f);
	private Vector3 OnPos = new Vector3(50f, 0f, 0f);

	private State status;

	void Start()
	{
		Button.OnClick += () =>
		{
			SetActive(!GetActive());
		};
	}

	public void SetActive(bool value)
	{
		IsActive = value;
		Move();
	}

	public bool GetActive()
	{
		return IsActive;
	}

	public void FastActive(bool value)
	{
		IsActive = value;
		Move();
		ButtonImage.gameObject.transform.localPosition = IsActive ? OnPos : OffPos;
	}

	private void Move()
	{
		if (IsActive)
		{
			Background.SetSprite("Slider_on");
			TextOff.GetComponent<Renderer>().enabled = false;
			TextOn.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			Background.SetSprite("Slider_off");
			TextOff.GetComponent<Renderer>().enabled = true;
			TextOn.GetComponent<Renderer>().enabled = false;
		}
	}

	public void Update()
	{
		// Labels are read again from LanguageController every frame, so a language change shows up
		// without any callback.
		TextOn.Text = LanguageController.GetText(LangElement.SliderOnText);
		TextOn.Commit();
		TextOff.Text = LanguageController.GetText(LangElement.SliderOffText);
		TextOff.Commit();
		if (IsActive)
		{
			// Vector3.Lerp clamps t to 1. At 10 * deltaTime the knob covers about a sixth of the
			// remaining distance per frame at 60 fps, and it lands at once when a frame takes 0.1
			// s or longer.
			ButtonImage.transform.localPosition = Vector3.Lerp(ButtonImage.gameObject.transform.localPosition, OnPos, 10 * Time.deltaTime);
		}
		else
		{
			ButtonImage.transform.localPosition = Vector3.Lerp(ButtonImage.gameObject.transform.localPosition, OffPos, 10 * Time.deltaTime);
		}
	}

	private enum State
	{
		ToOn,
		ToOff,
		Done
	}
}
