/*
 * Scrolls _content vertically by dragging. OnDown starts tracking the mouse in the UI camera's
 * world space, Update moves the content by the vertical delta each frame, and OnUp tweens it back
 * inside the scroll range. Local y 0 shows the top, and _contentLength minus _visibleAreaLength
 * shows the bottom.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class GUIScrollPane : MonoBehaviour 
{
	#region Inspector properties
	[SerializeField] GameObject _content;
	[SerializeField] float _contentLength;
	[SerializeField] float _visibleAreaLength;
	#endregion

	#region Runtime properties
	private bool _isMouseDown;
	private Vector3 _lastPosition;
	private Vector3 _currentPosition;
	/// <summary>
	/// Holds the last scroll tween so that a new drag can kill it instead of fighting it.
	/// </summary>
	private Tweener _tweener;

	private Camera _camera;
	#endregion

	public float ContentLength
	{
		get
		{
			return _contentLength;
		}
		set
		{
			_contentLength = value;
		}
	}
	
	public float VisibleAreaLength
	{
		get
		{
			return _visibleAreaLength;
		}
		set
		{
			_visibleAreaLength = value;
		}
	}

	public void ToBottom(bool isAnimation)
	{
		var deltaY = _contentLength - _visibleAreaLength;

		if (isAnimation)
		{
			_tweener = _content.transform.DOLocalMoveY(deltaY, 0.5f, false).SetEase(Ease.OutCubic);
		}
		else
		{
			_content.transform.localPosition = Vector3.zero.SetY(deltaY);
		}
	}

	public void ToTop(bool isAnimation)
	{
		if (isAnimation)
		{
			_tweener = _content.transform.DOLocalMove(Vector3.zero, 0.5f, false).SetEase(Ease.OutCubic);
		}
		else
		{
			_content.transform.localPosition = Vector3.zero;
		}
	}

	#region Runtime methods

	/// <summary>
	/// Sets how far a drag may overshoot either end before it is clamped.
	/// </summary>
	[SerializeField] private float _maxOffsetForLimits = 50f;

	private bool IsAboveZero
	{
		get
		{
			return _content.transform.localPosition.y < 0;
		}
	}

	void Start ()
	{
		_content.transform.localPosition = Vector3.zero;
		_camera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
	}

	void Update()
	{
		// Content shorter than the visible area cannot be dragged.
		if (_contentLength < _visibleAreaLength)
		{
			return;
		}

		if (_isMouseDown)
		{
			_currentPosition = _camera.ScreenToWorldPoint(Input.mousePosition);
			var deltaPosition = _currentPosition - _lastPosition;

			// The world-space mouse delta is added straight to the local y.
			_content.transform.localPosition = _content.transform.localPosition.AddY(deltaPosition.y);
			_lastPosition = _currentPosition;

			// Example: content 300, visible 100 and overshoot 50 let a drag range from -50 to 250.
			if (_content.transform.localPosition.y < -_maxOffsetForLimits)
			{
				_content.transform.localPosition = _content.transform.localPosition.SetY(-_maxOffsetForLimits);
			}
			else if (_content.transform.localPosition.y > _contentLength - _visibleAreaLength + _maxOffsetForLimits)
			{
				_content.transform.localPosition = _content.transform.localPosition.SetY(_contentLength - _visibleAreaLength + _maxOffsetForLimits);
			}
		}
	}
	
	void OnDown()
	{
		_isMouseDown = true;
		_lastPosition = _camera.ScreenToWorldPoint(Input.mousePosition);

		if (_tweener != null)
		{
			_tweener.Kill();
		}
	}

	void OnUp()
	{
		_isMouseDown = false;

		// Snaps back after release. Past the top (below 0), or when the content is too short, it
		// returns to 0. Past the bottom, for example 230 with a range of 0..200, it eases to 200.
		// Inside the range it stays put.
		if (IsAboveZero || _contentLength < _visibleAreaLength)
		{
			_tweener = _content.transform.DOLocalMove(Vector3.zero, 0.5f, false).SetEase(Ease.OutCubic);
		}
		else if (_content.transform.localPosition.y > _contentLength - _visibleAreaLength)
		{
			_tweener = _content.transform.DOLocalMoveY(_contentLength - _visibleAreaLength, 0.5f, false).SetEase(Ease.OutCubic);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;

		Gizmos.color = Color.red;
		// The red box is the visible area and the yellow box is the content, both hanging down
		// from their pivots.
		Gizmos.DrawWireCube(Vector3.zero.AddY(-_visibleAreaLength/2), 
		                    new Vector3(GetComponent <BoxCollider>().size.x,
		            VisibleAreaLength, 0));

		Gizmos.matrix = _content.transform.localToWorldMatrix;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(Vector3.zero.AddY(-ContentLength/2), 
		                    new Vector3(GetComponent <BoxCollider>().size.x, ContentLength, 0));
	}
#endregion
}
