using System;

namespace Dorlevel.Applications.FutonKago.Files
{
    /// <summary>
    /// 入力の手順
    /// </summary>
    public enum InputFlowType
    {
        /// <summary>背面土</summary>
        Earth,
    }

    /// <summary>
    /// ファイルの編集状態
    /// </summary>
    [Serializable]
    public class ApplicationFileData
    {
        /// <summary>現在の入力手順</summary>
        public InputFlowType CurrentInputFlowStep { get; set; }
    }
}
