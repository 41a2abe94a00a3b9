/*
 * Declares a page class derived from the module's BasePage, with an empty load handler, so the
 * class adds no request handling of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Utils;
using PRINENOR.FX.Core;
using PRINENOR.Controls;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using Evvilio.CN.SysMembership.API;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.pointcard
{
	/// <summary>
	/// 积分卡：专项积分充值
	/// </summary>
	public partial class pointcard_generateterms : PRINENOR.Modules.BrideDor.WebBase.BasePage
	{
		/// <summary>
		/// Runs on every request, postbacks included, but changes nothing.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			
		}
	}
}
