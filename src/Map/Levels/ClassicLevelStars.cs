/*
 * Shows up to three star objects. Each star turns on once the count reaches its position, so 2
 * shows the first two, and 0 or less shows none.
 */
using UnityEngine;
using Utils;

namespace Map.Levels
{
    public class ClassicLevelStars : MonoBeh
    {
        #region Fields

        [SerializeField] private GameObject _firstStarGameObject;
        [SerializeField] private GameObject _secondStarGameObject;
        [SerializeField] private GameObject _thirdStarGameObject;

        #endregion


        #region Methods

        public void Setup(int starsCount)
        {
            _firstStarGameObject.SetActive(starsCount >= 1);
            _secondStarGameObject.SetActive(starsCount >= 2);
            _thirdStarGameObject.SetActive(starsCount >= 3);
        }

        #endregion
    }
}
