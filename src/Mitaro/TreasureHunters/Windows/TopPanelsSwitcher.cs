/*
 * Inspector-set flags on a window that tell CheckTopPanels whether to show the coins and lives
 * panels while that window is shown. Code can read them but not set them.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows
{
  public class TopPanelsSwitcher : MonoBehaviour
  {
    [SerializeField]
    private Boolean _isShowLivesPanel;
    [SerializeField]
    private Boolean _isShowCoinsPanel;

    public Boolean IsShowLivesPanel
    {
      get
      {
        return _isShowLivesPanel;
      }
    }

    public Boolean IsShowCoinsPanel
    {
      get
      {
        return _isShowCoinsPanel;
      }
    }
  }
}
