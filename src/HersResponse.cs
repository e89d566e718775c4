/*
 * Plain data shapes: an error code and message wrapping one player's profile fields.
 */
using UnityEngine;
public class HersResponse
{
    public int errorCode;
    public string errMessage;
    public HersPlayerInfo data;

}
public class HersPlayerInfo
{
    public long userId;
    public string nickName;
    public int level;
    public string headUrl;
}
