/*
 * Inspector-set flags, exposed read-only, for whether the lives and coins top panels show with
 * this object.
 */
using UnityEngine;

namespace Windows_Legacy
{
  public class TopPanelsSwitcher : MonoBehaviour
  {
    [SerializeField] private bool _isShowLivesPanel;
    [SerializeField] private bool _isShowCoinsPanel;

    public bool IsShowLivesPanel => _isShowLivesPanel;
    public bool IsShowCoinsPanel => _isShowCoinsPanel;
  }
}
