using UnityEngine;
using LitJson;
using LuaInterface;

//游戏主入口
public class clientApp : KBEMain
{

}
