/*
 * Declares non-generic UnityEvent subclasses for the argument types the program passes around.
 * This lets events carrying those values be serialized and wired up in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;


// 带参数的UnityEvent , 当作只有一个参数的函数内部的实现了 UnityEvent 的功能
[Serializable] public class IntEvent : UnityEvent<int> { }
/// <summary>
/// Each subclass is empty; its type arguments alone fix the signature listeners must have.
/// </summary>
[Serializable] public class BoolEvent : UnityEvent<bool> { }
[Serializable] public class FloatEvent : UnityEvent<float> { }
[Serializable] public class Int2Event :  UnityEvent<Int2>  { } // 二维坐标
/// <summary>
/// Two-argument events hand both values to listeners in the declared order.
/// </summary>
[Serializable] public class IntFloatEvent : UnityEvent<int, float> { }
[Serializable] public class StringIntEvent : UnityEvent<string,int> { }
[Serializable] public class GameObjectEvent : UnityEvent<GameObject> {} // 第一参数是 GO对象
[Serializable] public class LevelDataEvent : UnityEvent<LevelData> {}   // 参数是 LevelData 对象

[Serializable] public class CardIdentityEvent : UnityEvent<CardIdentity> {}   
[Serializable] public class CardStateEvent : UnityEvent<CardIdentity.State> {}   
[Serializable] public class GoalIdentityEvent : UnityEvent<GoalIdentity> {}   
[Serializable] public class CardIdentityListEvent : UnityEvent<List<CardIdentity>> {}   
[Serializable] public class ShareTagEvent : UnityEvent<ShareTag> {}   
