/*
 * Declares the server contract: sync, post, best-friends query and post acceptance, each answering
 * through a typed callback, plus an authorization check.
 */
using System;

namespace SelmeTo
{
    public interface ISelmeToServer
    {
        void Sync(AuthRequestData data, Action<SyncResponse> callback);
        void PostMessage(PostRequestData data, Action<ServerResponse> callback);
        void GetBestFriends(BestScoreRequestData data, Action<BestScoreResponse> callback);
        void AcceptPost(AcceptRequestData data, Action<ServerResponse> callback);
        bool IsAuthorized();
    }
}
