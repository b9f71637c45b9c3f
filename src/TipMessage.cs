using System;
using System.Collections.Generic;
namespace Robot
{
    public class TipMessage
    {
        /// <summary>
        /// 更新客户端的标志  为空表示不需要更新   add模式为设备系统菜单  tip模式为提示菜单
        /// </summary>
        public string Client = "";

        /// <summary>
        /// add模式 : Menu
        /// tip模式 : ”提示“当前菜单
        /// </summary>
        public string RootName = "";
        public string ParentName = "";
        /// <summary>
        /// The only reference field here left null by default.
        /// </summary>
        public String[] MenuParamArr;

        /// <summary>
        /// add模式 : Menu
        /// tip模式 : ”提示“当前菜单
        /// </summary>
        public string ModuleName = "";


        /// <summary>
        /// 更新替换客户端菜单表
        /// </summary>
        public int Count = 0;
        /// <summary>
        /// Starts at -1, while Count starts at 0.
        /// </summary>
        public int MenuCount = -1;
        public string Desc = "";
        /// <summary>
        /// Created non-null, so names can be added without a check.
        /// </summary>
        public List<string> UidList = new List<string>();
        public string Mode = "";       

        public string VoiceRule = "";

        public string AudioTipFileName = "";

        public string CallBackMsg = "";
    }
}
