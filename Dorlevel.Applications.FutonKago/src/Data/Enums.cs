namespace Dorlevel.Applications.FutonKago.Data
{
    /// <summary>
    /// 段積み方法
    /// </summary>
    public enum KagoMethodType
    {
        /// <summary>布かご（一つの四角形）</summary>
        Quadrangle = 0,
        /// <summary>布団かご（かごの段積み）</summary>
        Futon = 1,
        /// <summary>図の側での Quadrangle の名前</summary>
        Masonry = Quadrangle,
        /// <summary>図の側での Futon の名前</summary>
        VerticalKago = Futon,
    }

    /// <summary>
    /// 擁壁の形式
    /// </summary>
    public enum RetainingWallType
    {
        /// <summary>重力式</summary>
        Gravity = 0,
        /// <summary>もたれ式</summary>
        Leaning = 1,
        /// <summary>図の側での Leaning の名前</summary>
        Inverse = Leaning,
    }

    /// <summary>
    /// 壁面摩擦角の取り方
    /// </summary>
    public enum DeltaType
    {
        Phi,
        TwoThirdsPhi,
    }

    /// <summary>
    /// 水中単位体積重量の取り方
    /// </summary>
    public enum BuoyancyType
    {
        None,
        Minus9,
    }

    /// <summary>
    /// 照査の基準書
    /// </summary>
    public enum ReferencesBookType
    {
        None,
        Dourodokou,
        Jakago,
        Donou,
        Rubblenet,
    }
}
