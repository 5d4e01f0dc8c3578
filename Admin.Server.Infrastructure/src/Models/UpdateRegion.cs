/*
 * Lists the update regions as explicitly numbered enum members, with 0 being AllServers. Because
 * the type is Serializable and each value is fixed, a stored or sent number keeps its meaning even
 * if members are reordered.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum UpdateRegion
    {
        AllServers = 0,
        Europe = 1,
        SuEastAsia = 2,
        NorthAmerica = 3,
        NorthAmericaAlternative = 4,
        Brasil = 5,
        AfricaMiddleEastWest = 6,
        AfricaMiddleEast = 7,
        AfricaMiddleEastOther = 8,
        Japan = 9,
        China = 10,
        OzeaniaAustralia = 11,
        Korea = 12,
        India = 13,
    }
}
