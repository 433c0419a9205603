/*
 * Animates a sprite flying to a target. It pulses in scale and brightness, moves in a time set by
 * distance, shrinks to nothing near the end and destroys its game object on arrival.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Digger.Moves
{
    public class MoveItem : MonoBehaviour
    {
        [SerializeField] protected tk2dSprite _sprite;
 
        public void Fly(Vector3 position)
        {
            CoroutineExtensions.Execute(CoFly(position), this);
        }

        protected IEnumerator CoFly(Vector3 position)
        {
            _sprite.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic);
            // Tweens red, green and blue together up to white over 0.3 s while keeping alpha, then
            // back to black over 0.4 s, as scale goes to 1.3 and then to 0.8.
            DOTween.To(
                () => _sprite.color.r,
                i => _sprite.color = new Color(i, i, i, _sprite.color.a),
                1,
                0.3f
            ).OnComplete(() =>
            {
                _sprite.transform.DOScale(0.8f, 0.4f).SetEase(Ease.OutCubic);
                DOTween.To(
                    () => _sprite.color.r,
                    i => _sprite.color = new Color(i, i, i, _sprite.color.a),
                    0,
                    0.4f
                );
            });
            float distance = Vector3.Distance(transform.position, position);
            float cells =  distance / 90f;
            // 0.1 s for every 90 units: 450 units gives a 0.5 s move, and a 0.1 s shrink that
            // starts 0.4 s in.
            float moveDuration = 0.1f * cells;
            float scaleDuration = moveDuration / 5;
            transform.DOMove(position, moveDuration).SetEase(Ease.InOutSine).OnComplete(() => Destroy(this.gameObject));
            yield return new WaitForSeconds(moveDuration - scaleDuration);
            transform.DOScale(0, scaleDuration);
        }
    }
}
