/*
 * Declares lowercase carName, a four-member set separate from CarName, plus the five track themes.
 */
using UnityEngine;

namespace Nordatia {
    public enum carName {
        bus,
        blueTruck,
        nano,
        bmw
    }
    public enum TrackName {
        Snow,
        Green,
        Desert,
        City,
        Bridge
    }
}
