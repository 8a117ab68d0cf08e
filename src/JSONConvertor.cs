/*
 * Declares an empty MonoBehaviour and a serializable row of level data whose stage, star, obstacle
 * and difficulty values are all held as strings.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
 
public class JSONConvertor : MonoBehaviour
{

}

[Serializable]
public class GoogleFuLevelData
{
    public string stageID;
    public string worldID;
    public string star1;
    public string star2;
    public string star3;
    public string staramount;
    public string distance;
    public string obs1;
    public string obs2;
    public string obs3;
    public string totalobs;
    public string easy;
    public string normal;
    public string hard;
}
