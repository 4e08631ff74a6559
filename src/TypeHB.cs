/// <summary>
/// Red-envelope kinds. The values index OpenHBPage's title images in this order. A win sets First
/// or Sec, which are the new-player and the win envelope.
/// </summary>
public enum TypeHB
{
    NewPlayer = 0,
    Cell = 1,
    Win = 2,
    BlendCar = 3,

    //新人红包
    First = NewPlayer,
    //过关红包
    Sec = Win
}
