/*
 * Layered board item whose Level, taken from PlateData, drops by one on each direct damage. Each
 * hit swaps the static sprite for a Spine animation chosen by the new level and plays a matching
 * sound. After 0.4 seconds the sprite comes back for the remaining level. Task progress is
 * reported on every hit, and the hit that reaches level 0 publishes ItemDamaged with a true flag
 * and the 0.4 second duration.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class Plate : BaseItem
{
    [SerializeField]
    private tk2dSprite _sprite;

    [SerializeField]
    private SkeletonAnimation _skeletonAnimator;

    private PlateData _plateData;
    
    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        // Keeps the same PlateData object, so DecreaseLevel changes Level on the data that was
        // passed in.
        _plateData = data as PlateData;

        _skeletonAnimator.gameObject.SetActive(false);
        _sprite.gameObject.SetActive(true);

        // Sprite names are offset by one: Level 3 shows PlateLevel2.
        _sprite.SetSprite($"PlateLevel{_plateData.Level - 1}");
    }

    public override void Damage()
    {
        DecreaseLevel();
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    private void DecreaseLevel()
    {
        _plateData.Level--;

        _skeletonAnimator.gameObject.SetActive(true); 
        _sprite.gameObject.SetActive(false);

        var animationName = string.Empty;
        // Chosen after the decrement: level 3 drops to 2 and plays Level0, 1 plays Level1 and 0
        // plays Level2; any level outside 0 to 2 leaves the name empty.
        switch (_plateData.Level)
        {
            case 2:
                animationName = "Level0";
                break;
            case 1:
                animationName = "Level1";
                break;
            case 0:
                animationName = "Level2";
                break;
        }
        _skeletonAnimator.state.SetAnimation(0, animationName, false);

        StartCoroutine(WaitForAnimationFinishedAndEnableSprite());

        PlayDamageSound();

        const float oneLevelPlateDamageDuration = 0.4f;
        
        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));

        if (_plateData.Level > 0)
        {
            EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
        }
        else
        {
            EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true, oneLevelPlateDamageDuration));
        }
    }

    private void PlayDamageSound()
    {
        // Uses the level after the decrement, so a plate going from 3 to 2 plays PlateLevel2.
        switch (_plateData.Level)
        {
            case 2:
                SoundController.Play(SoundType.PlateLevel2);
                break;
            case 1:
                SoundController.Play(SoundType.PlateLevel1);
                break;
            case 0:
                SoundController.Play(SoundType.PlateLevel0);
                break;
        }
    }

    private IEnumerator WaitForAnimationFinishedAndEnableSprite()
    {
        yield return new WaitForSeconds(0.4f);

        _skeletonAnimator.gameObject.SetActive(false);
        _sprite.gameObject.SetActive(true);

        // At level 0 the sprite is shown again without being given a new name.
        if (_plateData.Level > 0)
        {
            _sprite.SetSprite($"PlateLevel{_plateData.Level - 1}");
        }
    }
}
