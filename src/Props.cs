/*
 * Plain holder of five integer counts, all starting at zero.
 */
using UnityEngine;

public class Props
{
    public int Bomb;
    public int Rocket;
    public int Medicine;
    public int Concentrate;
    public int AirSupport;
    
}
