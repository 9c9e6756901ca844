using UnityEngine;

public enum ColorTag
{
    /// <summary>
    /// None is -1, so default(ColorTag) is Red, not None.
    /// </summary>
    None = -1,// 无
    Red,// 红
    Yellow,// 黄
    Green,// 绿
    Blue,// 蓝 cyan
    Orange,
    Magenta  //品红色
}
