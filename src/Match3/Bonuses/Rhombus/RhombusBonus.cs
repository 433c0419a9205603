/*
 * Fires a cannon ball at the chosen cell and damages a rhombus-shaped area around it. The ball
 * flies along a curved path to the target and shrinks away on arrival. After timed waits the hit
 * sound plays, an explosion is spawned, and the rhombus cells go to the damager. The ball is
 * reparented under the tagged CannonBallParent at initialization and after each use, so every shot
 * starts from that parent.
 */
using System;
using System.Collections;
using DG.Tweening;
using Match3.Damage;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Matches;
using Sounds;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;


namespace Match3.Bonuses.Rhombus
{
    public class RhombusBonus : Bonus
    {
        private const float CANNON_BALL_OFFSET = 1;

        [Inject] private readonly Field _field;
        [Inject] private readonly Damager _damager;

        [SerializeField] private GameObject _cannonBallGameObject;
        [SerializeField] private GameObject _explosionPrefab;

        public override void Use(Cell cell, Action onComplete)
        {
            CoUse(cell, onComplete).Execute();
        }

        protected override void Initialize()
        {
            base.Initialize();
            ResetCannonBall();
        }

        private IEnumerator CoUse(Cell cell, Action onComplete)
        {
            SoundsPlayer.Play(SoundId.BoosterCannonShoot);
            var targetPosition = cell.transform.position.SetZ(BONUS_OFFSET);
            _cannonBallGameObject.gameObject.SetActive(true);
            _cannonBallGameObject.transform.localScale = Vector3.one;
            _cannonBallGameObject.transform.localPosition = Vector3.zero;
            
            // The path bends through the midpoint between ball and target, raised by one unit on
            // y, giving a CatmullRom arc. Example: from (0,0) to (4,2) the middle point is (2,2).
            var path = new []
                       {
                           (_cannonBallGameObject.transform.position + (targetPosition - _cannonBallGameObject.transform.position) / 2).AddY(CANNON_BALL_OFFSET),
                           targetPosition
                       };
            
            _cannonBallGameObject.transform.DOPath(path, 0.5f, PathType.CatmullRom).SetEase(Ease.Linear)
                .OnComplete(
                    () =>
                    {
                        _cannonBallGameObject.transform.DOScale(0, 0.1f)
                            .OnComplete(() => _cannonBallGameObject.gameObject.SetActive(false));
                    });
            // These two waits total 0.55s, putting the hit sound just after 0.3s and the explosion
            // and damage just after the 0.5s flight ends.
            yield return new WaitForSeconds(0.3f);
            SoundsPlayer.Play(SoundId.BoosterCannonHit);
            yield return new WaitForSeconds(0.25f);
            Instantiate(_explosionPrefab, targetPosition, Quaternion.identity);
            var container = new MatchesContainer();
            var match = new MatchContainer(MatchType.Other);
            // Damage covers the cells GetRhombus returns for the target coords; onComplete fires
            // when the damager finishes.
            match.Cells = _field.GetRhombus(cell.Coords);
            container.Matches.Add(0, match);
            _damager.CoDealDamage(container, onComplete).Execute();
            ResetCannonBall();
        }

        private void ResetCannonBall()
        {
            var parent = TaggedObjects.GetObjectWithId("CannonBallParent").transform;
            _cannonBallGameObject.transform.parent = parent;
            _cannonBallGameObject.transform.ToLocalZero().ToOneScale();
        }
    }
}
