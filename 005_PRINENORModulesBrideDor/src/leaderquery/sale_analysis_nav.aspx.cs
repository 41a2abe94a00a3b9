using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Modules.BrideDor.Core.Business.Business.Sys;
using PRINENOR.Modules.BrideDor.Core.Business.Business.Syslog;
using PRINENOR.Modules.BrideDor.Core.Business.Exceptions;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.Core.CacheManager;
using PRINENOR.Modules.BrideDor.Core.Entity.Structs.Sys;
using PRINENOR.Modules.BrideDor.Core.Entity.Views.Api;
using PRINENOR.Modules.BrideDor.WebBase.Components;
using PRINENOR.Modules.BrideDor.Core.DataProcessing;
using PRINENOR.Modules.BrideDor.Core.Entity;
using PRINENOR.Modules.BrideDor.Core.Entity.Application;
using PRINENOR.Modules.BrideDor.Core.Entity.Structs;
using PRINENOR.Modules.BrideDor.Core.Entity.Structs.Application;
using PRINENOR.Modules.BrideDor.Core.Entity.Tables;
using PRINENOR.Modules.BrideDor.Core.Entity.Views;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.Printer;
using PRINENOR.Modules.BrideDor.Core.Entity.Structs.Printer;
using PRINENOR.Modules.BrideDor.Core.Entity.Tables.Printer;
using PRINENOR.Modules.BrideDor.Core.Entity.Structs.Charging;
using PRINENOR.Modules.BrideDor.Core.Exceptions;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.Business.Enterprise;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class sale_analysis_nav : BasePage
    {
        /// <summary>
        /// Nothing is loaded on the server here. The page is only a navigation shell, and its
        /// markup holds the content.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            
        }
    }
}
