/*
 * Posts wall data and reports a Response through its callback.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks.Modules.WallPoster
{
	public interface ISocialWallPoster
	{
		void PostWall(PostWallData post, Action<Response> callback);
	}
}
