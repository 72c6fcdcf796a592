/*
 * Asset holding the ad app id and ad unit id for one runtime platform.
 */
using UnityEngine;
[CreateAssetMenu]
public class Platform : ScriptableObject
{
    public RuntimePlatform RuntimePlatform;
    public string AppId;
    public string AdUnitId;
}
