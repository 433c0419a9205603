/*
 * Published event carrying one avatar's texture and id; the texture may be null.
 */
namespace Mitaro.TreasureHunters.Avatar.Events
{
    public class AvatarLoaded
    {
        public AvatarLoaded(LoadedAvatarData avatarData)
        {
            AvatarData = avatarData;
        }

        public LoadedAvatarData AvatarData { get; private set; }
    }
}
