/*
 * Serves planet and ad-offer definitions from fixed in-memory lists, looked up with defId used as
 * the list index, so each defId must equal its position. There is one planet and two offers;
 * numAdOfferDefs gives AdOfferManager the range for its random pick.
 */
using System.Collections.Generic;
using UnityEngine;

//##########################################################

// The game's definitions, held in code.
public class DefDataManager : Singleton<DefDataManager> {
    private readonly List<DefPlanet> mPlanetDefs = new List<DefPlanet>() {
        new DefPlanet() { defId = 0, planetName = "Earth", numLayers = 50 }
    };

    private readonly List<DefAdOffer> mAdOfferDefs = new List<DefAdOffer>() {
        new DefAdOffer() { defId = 0, description = "25 diamonds", spriteName = "ad_offer_diamonds", playerStatTypeDefId = -1, amount = 25d },
        new DefAdOffer() { defId = 1, description = "+5 damage per second", spriteName = "ad_offer_dps", playerStatTypeDefId = (int)PlayerStatType.Dps, amount = 5d }
    };

    /// <summary>
    /// An id outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public DefPlanet GetPlanetDef(int defId) { return mPlanetDefs[defId]; }
    public DefAdOffer GetAdOfferDef(int defId) { return mAdOfferDefs[defId]; }
    public int numAdOfferDefs { get { return mAdOfferDefs.Count; } }
}
