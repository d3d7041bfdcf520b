 


/// <summary>
/// アルファブレンド種別
/// </summary>
public enum SsAlphaBlendOperation
{
    Non=0,      /// 無変換
    Mix,        /// 合成
    Mul,        /// 乗算
    Add,        /// 加算
    Sub,        /// 減算
    /// <summary>
    /// Num counts the kinds and is not itself a blend mode.
    /// </summary>
    Num,        /// 種別数
};

/// <summary>
/// SsAnimeフォーマットバージョン
/// </summary>
public enum SsAnimeFormatVersion
{
    /// <summary>
    /// Packed hex versions compare in order, e.g. V320 at 0x00032000 is greater than V315 at
    /// 0x00031500.
    /// </summary>
    V100 = 0x00010070,  ///< 初版
    V199 = 0x00019900,  ///< 3.9 ベータ1版
    V200 = 0x00020000,  ///< 3.9 正式版
    V300 = 0x00030000,  ///< DX3
    V315 = 0x00031500,  ///< 3.15版
    V320 = 0x00032000,  ///< 3.20版
    V332 = 0x00033200,  ///< 3.32版
    V400 = 0x00040000,  ///< 4.0版
}
