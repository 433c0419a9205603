/*
 * Shows one mail message, identified by a message type and a request-or-response flag, with its
 * text, icon, button label and the friends it comes from. The owner calls Init and hears
 * OnButtonPressed when the main button is clicked. It then reports the outcome through
 * ReportAcceptFinished. The async indication started by the click later raises OnAnimationFinished
 * with this panel and the result. Button and indication handlers stay attached only while the
 * object is enabled.
 */
using System;
using System.Collections.Generic;
using Language;
using UnityEngine;

public class MailWindowBasePanel : MonoBehaviour
{
	[SerializeField] private FriendElement[] _friendElements;
	[SerializeField] private tk2dUIItem _mainButton;
	[SerializeField] protected tk2dSprite _itemIcon;
	[SerializeField] private TextMeshController _label;
	[SerializeField] private TextMeshController _buttonLabel;

	public event Action<MailWindowBasePanel> OnButtonPressed;
	public event Action<MailWindowBasePanel, bool> OnAnimationFinished;

	private PostMessageType _type;
	private bool _request;
	protected List<string> _ids;

	[SerializeField] private BaseAsyncIndication _indication;

	public void Init(PostMessageType type, bool request, List<string> ids)
	{
		_type = type;
		_request = request;
		_ids = ids;

		RefreshIcon();
		RefreshText();

		// Pairs ids with friend elements by position. Extra ids are ignored, and elements past the
		// id count keep whatever user they had before.
		for (int i = 0; i < _friendElements.Length; ++i)
		{
			if (i < _ids.Count)
			{
				_friendElements[i].SetUser(_ids[i]);
			}
		}
	}

	public void ReportAcceptFinished(bool success)
	{
		_indication.ReportOperationEnd(success);
	}

	public bool CheckPanel(PostMessageType type, bool request)
	{
		// Lets the owner find the panel that already shows a given type and direction.
		return type == _type && request == _request;
	}

	private void OnEnable()
	{
		_mainButton.OnClickUIItem += OnMainButtonPressed;
		_indication.OnAnimationFinished += OnIndicationAnimationFinished;
	}

	private void OnDisable()
	{
		_mainButton.OnClickUIItem -= OnMainButtonPressed;
		_indication.OnAnimationFinished -= OnIndicationAnimationFinished;
	}

	private void OnIndicationAnimationFinished(bool success)
	{
		if (OnAnimationFinished != null)
			OnAnimationFinished(this, success);
	}

	private void OnMainButtonPressed(tk2dUIItem obj)
	{
		// Listeners run before the indication starts its operation.
		if (OnButtonPressed != null)
			OnButtonPressed(this);
		_indication.ReportOperationStart();
	}

	protected virtual void RefreshIcon()
	{
		// Only Lives changes the icon, scaling it to 0.7; every other type leaves _itemIcon
		// unchanged unless a subclass overrides this method.
		switch (_type)
		{
			case PostMessageType.Lives:
				_itemIcon.SetSprite("item_live");
				_itemIcon.scale = new Vector3(0.7f, 0.7f, 1);
				break;
			default:
				break;
		}
	}

	private void RefreshText()
	{
		switch (_type)
		{
			case PostMessageType.Lives:
				if (_request)
				{
					_label.Text = LanguageController.GetText(LangElement.MailLivesRequest);
				}
				else
				{
					_label.Text = LanguageController.GetText(LangElement.MailLivesResponse);
				}
				break;
			default:
				// Other types log an error, but they still get a button label below.
				Debug.LogError("cannot find text for message type: " + _type);
				break;
		}
		if (_request)
		{
			_buttonLabel.Text = LanguageController.GetText(LangElement.MailButtonSend);
		}
		else
		{
			_buttonLabel.Text = LanguageController.GetText(LangElement.MailButtonAccept);
		}
		_buttonLabel.Commit();
		_label.Commit();
	}

	public bool IsRequest()
	{
		return _request;
	}

	public PostMessageType GetMessageType()
	{
		return _type;
	}

	public List<string> GetIdList()
	{
		return _ids;
	}
}
