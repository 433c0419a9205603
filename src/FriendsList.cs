/*
 * Pages a searchable list of social profiles across a fixed pool of FriendElement views and tracks
 * which profiles are selected. InitImpl loads app or invitable friends from the social controller
 * and drops those with empty names, shuffling them if asked. FindFriends then narrows them by a
 * case-insensitive name search, rebuilds the selection, lays out the visible elements and fills
 * them for page zero. Selection lives in _selected, indexed in step with _friends rather than with
 * the elements, so it survives page changes but is rebuilt by every search. Uids in _filter are
 * shown as filtered, left alone by select-all and left out of the total count. Initialize must
 * inject the controller before InitImpl runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Language;

using Social;

using SocialProfile = Social.SocialProfile;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Represents a component that displays a list of friends and allows select friend.
/// </summary>
public class FriendsList : MonoBehaviour
{
	/// <summary>
	/// Type of friends list: all app friends or friends that can be invited to the game.
	/// </summary>
	public FriendsListType FriendsType;
	public tk2dUIItem SelectAll;
	public GameObject SelectedAllIcon;
	public TextMeshController SelectedCountText;
	public tk2dUIItem PrevButton;
	public tk2dUIItem NextButton;
	public InputField InputField;
	/// <summary>
	/// Text that displays when list empty.
	/// </summary>
	public GameObject NotFoundText;
	public bool RandomizeFriendsList;
    /// <summary>
    /// Time to delay search.
    /// </summary>
    public float SearchUpdateDelay = 0.5f;

    /// <summary>
    /// List of elements.
    /// </summary>
    public FriendElement[] Elements;

	/// <summary>
	/// Get or set whether need to change elements position.
	/// When elements are reused.
	/// </summary>
	public bool ChangeElementsPosition;

	/// <summary>
	/// Start position of first element.
	/// </summary>
	public Vector3 StartPosition;

	/// <summary>
	/// Offset between elements.
	/// </summary>
	public float ElementOffset = 128;

	/// <summary>
	/// Elements per page.
	/// </summary>
	public int ElementsPerPage = 6;

	/// <summary>
	/// Elements per row.
	/// </summary>
	public int ElementsPerRow = 6;

	private List<SocialProfile> _friendsList = new List<SocialProfile>();
	private ISocialController _socialController;

	/// <summary>
	/// Method called when selected friends collection was changed.
	/// </summary>
	public event Action OnSelectedChange;

	private int _elementsCount;

	private int _elementsOffset;

	private int _pagesCount;

	private int _currentPage;

	private Vector2 _startPosition;

	private List<string> _filter = new List<string>();

	private List<SocialProfile> _friends;

	private bool[] _selected;

	private bool _selectedAll;

	private float _timer;

	[SerializeField]
	private bool _initManually;

	private string _lastFindText;

	/// <summary>
	/// With _initManually set, nothing loads until a caller invokes Init.
	/// </summary>
	private void Start()
	{
		if (_initManually == false)
		{
			InitImpl();
		}
	}

	[PostInject]
	public void Initialize(ISocialController socialController)
	{
		_socialController = socialController;
	}

	/// <summary>
	/// Init list.
	/// </summary>
	/// <param name="type">Type of friends.</param>
	public void Init(FriendsListType type)
	{
		FriendsType = type;
		InitImpl();
	}

	private void InitImpl()
	{
		_selectedAll = false;
		_lastFindText = string.Empty;
		InputField.text = _lastFindText;
		_timer = 0;
		_startPosition = Vector2.zero;
		// A fresh SubmitEvent drops listeners added by earlier Init calls, so OnFindFriends is
		// registered only once.
		InputField.onEndEdit = new InputField.SubmitEvent();
		InputField.onEndEdit.AddListener(OnFindFriends);
		SelectedAllIcon.gameObject.SetActive(false);

		NotFoundText.SetActive(false);
		LoadFriendsList();
		// Resets paging to zero before FindFriends works out the real count.
		SetElementsCount(0);
		FindFriends(string.Empty);
	}

	/// <summary>
	/// Stores the caller's list itself rather than a copy, so ClearFilter empties that same list.
	/// </summary>
	public void AddFilter(List<string> filter)
    {
        _filter = filter;
    }

    public void ClearFilter()
    {
        _filter.Clear();
    }

    /// <summary>
    /// OnFriendElementClick finds the FriendElement on the sender, so each SelectButton must sit on
    /// the same GameObject as its FriendElement.
    /// </summary>
    protected void OnEnable()
	{
		SelectAll.OnClickUIItem += OnSelectAllClick;
		PrevButton.OnClickUIItem += OnPrevButtonClick;
		NextButton.OnClickUIItem += OnNextButtonClick;

		for (int i = 0; i < Elements.Length; i++)
		{
			if (Elements[i].SelectButton != null)
			{
				Elements[i].SelectButton.OnClickUIItem += OnFriendElementClick;
			}
		}
	}

	protected void OnDisable()
	{
		SelectAll.OnClickUIItem -= OnSelectAllClick;
		PrevButton.OnClickUIItem -= OnPrevButtonClick;
		NextButton.OnClickUIItem -= OnNextButtonClick;

		for (int i = 0; i < Elements.Length; i++)
		{
			if (Elements[i].SelectButton != null)
			{
				Elements[i].SelectButton.OnClickUIItem -= OnFriendElementClick;
			}
		}
	}

	private void OnPrevButtonClick(tk2dUIItem sender)
	{
		SetCurrentPage(_currentPage - 1);
	}

	private void OnNextButtonClick(tk2dUIItem sender)
	{
		SetCurrentPage(_currentPage + 1);
	}

	/// <summary>
	/// Page count is rounded up: 14 elements at 6 per page give 14 / 6 = 2 with remainder 2, so 3
	/// pages. At most Elements.Length elements are shown, and each row is centred on
	/// StartPosition.x. For 4 in a row at offset 128, startX = -64 - 128 = -192, giving -192, -64,
	/// 64, 192; for 3 in a row, startX = -128, giving -128, 0, 128.
	/// </summary>
	public void SetElementsCount(int value)
	{
		_elementsCount = value;
		_pagesCount = _elementsCount / ElementsPerPage;

		//If unmultiple count - must be 1 page more
		if (_elementsCount % ElementsPerPage > 0)
		{
			_pagesCount++;
		}

		_elementsOffset = 0;
		_currentPage = 0;

		NotFoundText.SetActive(_elementsCount <= 0);

		int count = (_elementsCount > Elements.Length) ? Elements.Length : _elementsCount;
		int rows = Elements.Length / ElementsPerRow;
		int rowCount = (count > ElementsPerRow) ? ElementsPerRow : count;

		Vector3 offset = new Vector3(0, 0, 0);

		float startX = 0;

		if (rowCount % 2 == 0)
		{
			startX -= ElementOffset / 2;
			startX -= ((rowCount / 2) - 1) * ElementOffset;
		}
		else
		{
			startX -= (rowCount / 2) * ElementOffset;
		}

		// When the pool spans several rows but everything visible fits in one row, that row is
		// moved half a step down.
		if (rows > 1)
		{
			if (count <= rowCount)
			{
				offset.y -= ElementOffset / 2;
			}
		}

		int row = 0;
		offset.x = startX;

		for (int i = 0; i < Elements.Length; i++)
		{
			if (i < count)
			{
				// A row is full, so the next element wraps down one step. When _elementsCount
				// minus rowCount is below rowCount, startX is recentred for that many items: 8
				// elements at 6 per row give val = 2 and startX = -64.
				if (row >= rowCount)
				{
					if (_elementsCount - row < rowCount)
					{
						int val = _elementsCount - row;

						startX = 0;

						if (val % 2 == 0)
						{
							startX -= ElementOffset / 2;
							startX -= ((val / 2) - 1) * ElementOffset;
						}
						else
						{
							startX -= (val / 2) * ElementOffset;
						}
					}

					offset.x = startX;
					offset.y -= ElementOffset;

					row = 0;
				}

				// Without ChangeElementsPosition the scene positions are kept and only visibility
				// changes.
				if (ChangeElementsPosition)
				{
					Elements[i].transform.localPosition = StartPosition + offset;
				}

				Elements[i].gameObject.SetActive(true);

				offset.x += ElementOffset;
			}
			else
			{
				Elements[i].gameObject.SetActive(false);
			}

			row++;
		}
	}

	/// <summary>
	/// Negative or past-the-end pages are ignored, but with zero pages any index from 0 up is
	/// accepted. The last page slides back so it stays full: with 14 elements, 6 per page and page
	/// 2, the offset is 12, then 12 + 6 - 14 = 4 is taken off, giving 8, so items 8 to 13 are shown
	/// and 8 to 11 also appear on page 1.
	/// </summary>
	public void SetCurrentPage(int index)
	{
		if (index < 0 ||
			(index >= _pagesCount && _pagesCount > 0))
			return;

		_elementsOffset = index * ElementsPerPage;

		if (_elementsCount > ElementsPerPage)
		{
			if (_elementsOffset + ElementsPerPage > _elementsCount)
			{
				_elementsOffset -= _elementsOffset + ElementsPerPage - _elementsCount;
			}
		}

		_currentPage = index;
		PrevButton.gameObject.SetActive(_currentPage > 0);
		NextButton.gameObject.SetActive(_currentPage + 1 < _pagesCount);

		RefreshList();
	}

	/// <summary>
	/// Keeps only profiles with a non-empty Name. When RandomizeFriendsList is set, profiles are
	/// drawn at random from a temporary list and each drawn one is removed.
	/// </summary>
	private void LoadFriendsList()
	{
		List<SocialProfile> profiles = null;
		if (FriendsType == FriendsListType.AppFriends)
		{
			profiles = _socialController.GetAppFriends();
		}
		else if (FriendsType == FriendsListType.InvitableFriends)
		{
			profiles = _socialController.GetInvitableFriends();
		}

		var temp = new List<SocialProfile>();
		for (int i = 0; i < profiles.Count; i++)
		{
			if (profiles[i].Name.Length > 0)
			{
				temp.Add(profiles[i]);
			}
		}

		if (RandomizeFriendsList)
		{
			_friendsList = new List<SocialProfile>();

			int count = temp.Count;
			for (int i = 0; i < count; i++)
			{
				int idx = UnityEngine.Random.Range(0, temp.Count - 1);
				if (temp[idx].Name.Length > 0 || temp[idx].FirstName.Length > 0)
				{
					_friendsList.Add(temp[idx]);
				}
				temp.RemoveAt(idx);
			}
		}
		else
		{
			_friendsList = temp;
		}
	}

	/// <summary>
	/// A non-empty search keeps profiles whose lower-cased Name contains the lower-cased text,
	/// while an empty search uses _friendsList itself. Every selection is reset to false, then
	/// select-all is toggled from its previous state and OnSelectedChange is raised.
	/// </summary>
	public void FindFriends(string find)
	{
		if (find.Length > 0)
		{
			_friends = new List<SocialProfile>();
			find = find.ToLower();

			for (int i = 0; i < _friendsList.Count; i++)
			{
				if (_friendsList[i].Name.ToLower().IndexOf(find) >= 0)
				{
					_friends.Add(_friendsList[i]);
				}
			}
		}

		else
		{
			_friends = _friendsList;
		}

		_selected = new bool[_friends.Count];

		SetElementsCount(_friends.Count);
		SetCurrentPage(0);
		RefreshList();

		OnSelectAllClick(null);
	}

	/// <summary>
	/// Gives consecutive profiles from _elementsOffset to the active elements in pool order. With
	/// refreshUser false, only the filter and check states are reapplied and no avatars are
	/// reloaded.
	/// </summary>
	public void RefreshList(bool refreshUser = true)
	{
		if (_elementsCount <= 0)
		{
			return;
		}

		int index = _elementsOffset;
		for (int i = 0; i < Elements.Length; i++)
		{
			if (Elements[i].gameObject.activeSelf && index < _friends.Count)
			{
				Elements[i].SetFiltered(_filter.Contains(_friends[index].Uid));
				if (refreshUser)
					Elements[i].SetUser(_friends[index]);

				Elements[i].SetChecked(_selected[index]);
				index++;
			}
		}
	}

	/// <summary>
	/// Maps the clicked element to its profile by the first matching Uid, because element order and
	/// _friends order differ by the page offset; an element whose user is not in the current
	/// results is ignored.
	/// </summary>
	private void OnFriendElementClick(tk2dUIItem sender)
	{
		int index = -1;
		FriendElement element = sender.GetComponent<FriendElement>();

		for (int i = 0; i < _friends.Count; i++)
		{
			if (_friends[i].Uid == element.GetUserId())
			{
				index = i;
				break;
			}
		}

		if (index < 0) return;

		_selected[index] = !_selected[index];
		element.SetChecked(_selected[index]);

		// Select-all is worked out again by scanning every entry, filtered ones included.
		_selectedAll = true;
		for (int i = 0; i < _selected.Length; i++)
		{
			if (!_selected[i])
			{
				_selectedAll = false;
			}
		}

		SelectedAllIcon.gameObject.SetActive(_selectedAll);

		RefreshSelectedText();

		if (OnSelectedChange != null)
		{
			OnSelectedChange();
		}
	}

	public bool IsSelectedAll()
	{
		return _selectedAll;
	}

    /// <summary>
    /// Entries whose Uid is in _filter keep their current state, while _selectedAll takes the
    /// requested value regardless.
    /// </summary>
    public void SetSelectAll(bool selected)
	{
		for (int i = 0; i < _selected.Length; i++)
		{
			if (!_filter.Contains(_friends[i].Uid))
				_selected[i] = selected;
		}

		RefreshList(false);
		_selectedAll = selected;
		SelectedAllIcon.gameObject.SetActive(_selectedAll);

		RefreshSelectedText();
	}

	private void OnSelectAllClick(tk2dUIItem sender)
	{
		SetSelectAll(!IsSelectedAll());

		if (OnSelectedChange != null)
		{
			OnSelectedChange();
		}
	}

	/// <summary>
	/// Only the current search results are returned, in _friends order.
	/// </summary>
	public List<SocialProfile> GetSelectedItems()
	{
		var result = new List<SocialProfile>();

		for (int i = 0; i < _selected.Length; i++)
		{
			if (_selected[i])
			{
				result.Add(_friends[i]);
			}
		}

		return result;
	}

	public int GetSelectedCount()
	{
		int result = 0;

		for (int i = 0; i < _selected.Length; i++)
		{
			if (_selected[i])
			{
				result++;
			}
		}

		return result;
	}

	/// <summary>
	/// _timer never goes below zero, so once it passes SearchUpdateDelay the input is polled every
	/// frame. A search runs only when the text has changed, and that resets _timer, so the next
	/// poll waits another SearchUpdateDelay seconds.
	/// </summary>
	public void Update()
	{
		if(_timer >= 0)
		{
			_timer += Time.deltaTime;
			if(_timer >= SearchUpdateDelay)
			{
				OnFindFriends(InputField.text);
			}
		}
	}

	protected void OnFindFriends(string text)
	{
		// Compares InputField.text with the last search rather than the argument, so an end-edit
		// call with unchanged text does nothing. A search that runs always ends fully selected.
		if( InputField.text != _lastFindText)
		{
			_timer = 0;
			_lastFindText = InputField.text;
			FindFriends(text);
			SetSelectAll(true);
			if (OnSelectedChange != null)
			{
				OnSelectedChange();
			}

		}
	}

	/// <summary>
	/// Uses the localized format when a GUILocalizedText is present, otherwise "{0}/{1}". Each
	/// matching filter and friend pair lowers the total, so 10 results with 2 filtered and 3
	/// selected show "3/8".
	/// </summary>
	public void RefreshSelectedText()
	{
		string strFormat = "{0}/{1}";
		GUILocalizedText guiText = SelectedCountText.GetComponent<GUILocalizedText>();
		if (guiText != null)
		{
			strFormat = LanguageController.GetText(guiText.Element);
		}

		int countFriend = _friends.Count;
		foreach (var filter in _filter)
		{
			foreach (var friend in _friends)
			{
				if (friend.Uid == filter)
					countFriend--;
			}
		}

		SelectedCountText.Text = string.Format(strFormat, GetSelectedCount(), countFriend);
		SelectedCountText.Commit();
	}
}
