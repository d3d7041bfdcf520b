/// <summary>
/// タプル
/// </summary>
/// <typeparam name='T0'>0番目の型</typeparam>
/// <typeparam name='T1'>1番目の型</typeparam>
public class Tuple<T0,T1>
{
    /// <summary>
    /// These are set only in the constructor and never reassigned, so a pair keeps its values. Null
    /// is accepted.
    /// </summary>
    T0 t0;
    T1 t1;
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name='t0'>0番目の値</param>
    /// <param name='t1'>1番目の値</param>
    public Tuple(T0 t0, T1 t1)
    {
        this.t0 = t0;
        this.t1 = t1;
    }
    
    /// <summary>
    /// 0番目の値を返す
    /// </summary>
    /// <returns>0番目の値</returns>
    public T0 First(){ return t0; }
    
    /// <summary>
    /// 1番目の値を返す
    /// </summary>
    /// <returns>1番目の値</returns>
    public T1 Second(){ return t1; }
}
