/*
 * A region that adds a player-position transform and a reference to another region.
 */
using UnityEngine;

public class MapLocalPosition : MapLocalRegion
{
    public Transform tPlayerRegionPosition;
    public MapLocalRegion masterRegion;
}
