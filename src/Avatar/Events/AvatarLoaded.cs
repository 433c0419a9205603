/*
 * Event wrapping LoadedAvatarData; its Texture is null when loading failed.
 */
namespace Avatar.Events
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
