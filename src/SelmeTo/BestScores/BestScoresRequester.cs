/*
 * Turns a season and level into a best-friends request and republishes the result as a
 * BestScoresHasBeenReceived signal. Each server response item becomes a BestScoreData holding
 * score and ppid, collected in a BestScoresData tagged with the requested indices. A failed
 * request fires the signal with null.
 */
using SelmeTo.BestScores.Data;
using SelmeTo.BestScores.Signals;
using Models.Roots.Players.Social;

namespace SelmeTo.BestScores
{
    public class BestScoresRequester
    {
        private readonly SocialModel _socialModel;
        private readonly ISelmeToServer _selmeToServer;
        private readonly BestScoresHasBeenReceived _bestScoresHasBeenReceived;

        public BestScoresRequester(
            SocialModel socialModel,
            ISelmeToServer selmeToServer, 
            BestScoresHasBeenReceived bestScoresHasBeenReceived)
        {
            _socialModel = socialModel;
            _selmeToServer = selmeToServer;
            _bestScoresHasBeenReceived = bestScoresHasBeenReceived;
        }
        
        /// <summary>
        /// Nothing is sent and no signal fires when the player is not logged in. If the server
        /// client has no session, GetBestFriends answers null at once, so the signal can fire
        /// before this method returns.
        /// </summary>
        public void RequestBestScores(int seasonIndex, int levelIndex)
        {
            if (_socialModel.IsLogined())
            {
                var data = new BestScoreRequestData
                {
                    Id = _socialModel.Profile.Uid,
                    NetworkId = _socialModel.SocialNetworkId,
                    Season = seasonIndex,
                    Level = levelIndex
                };
                
                _selmeToServer.GetBestFriends(data, response =>
                {
                    if (response != null)
                    {
                        // Season and level come from the captured arguments, so the payload names
                        // the request it answers.
                        var bestScoresData = new BestScoresData(seasonIndex, levelIndex);
                        foreach (var responseItem in response.Data)
                        {
                            var bestScoreData = new BestScoreData(responseItem.Data.Score, responseItem.Ppid);
                            bestScoresData.BestScores.Add(bestScoreData);
                        }
                        OnBestScoreReceived(bestScoresData);
                    }
                    else
                    {
                        OnBestScoreReceived(null);
                    }
                    
                });
            }
           
        }

        private void OnBestScoreReceived(BestScoresData bestScoresData)
        {
            _bestScoresHasBeenReceived.Fire(bestScoresData);
        }
    }
}
