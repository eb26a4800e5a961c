/*
 * Receives discovery changes. A found endpoint arrives with its full details but a lost one only
 * by id, so relating a loss to an earlier find needs that id kept.
 */
using System;

namespace GooglePlayGames.BasicApi.Nearby {
    public interface IDiscoveryListener {

        void OnEndpointFound(EndpointDetails discoveredEndpoint);
        void OnEndpointLost(String lostEndpointId);
    }
}
