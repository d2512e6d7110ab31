/*
 * Mutable record for one obstacle slot; SectionsController sets Type to None to mark the slot
 * cleared.
 */
using UnityEngine;

public class ObstacleInfo
{
    public Enumerators.ObstacleCompatibilityFlag TypeFlag;
    
    public Enumerators.SectionObstacleType Type;

    public GameObject Obstacle;

    public float StartObstaclePos;

    public float EndObstaclePos;

    public int Size;

    public int Line;
}
