/*
 * Drives one record-editing web screen for the MM_NO record through the UID02590GBB business
 * object, using UID02590GEntity as the carrier between form controls and that object. OnInit must
 * run first: it reads session values from the XStatus store, opens a writable Trans and a
 * read-only ReadMode stream context, checks login and access rights, and builds the form controls
 * that the later steps use. The overridden handlers OnRetrieve, OnAddNew, OnUpdate, OnDelete and
 * OnUserDef copy control text into an entity, call the business object, and on success commit
 * Trans and copy the result back into the controls. Process wraps the base dispatch with rollback
 * and close handling. Process_Aft fills the list panels and checks the live block in. Render
 * stores panel values for the next request, builds toolbars and writes the current state back to
 * the status store before the window renders.
 */
using System;
using System.Web;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Dot.StreamObject;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Screen action for UID02590G; its fields are the shared state that OnInit builds and that the
    /// handlers, Process_Aft and Render read later in the same request.
    /// </summary>
    public class UID02590GUI : BaseAction
    {
        /// <summary>
        /// Tag passed as the first argument to every ZZTrace and ZZDebug write in this class.
        /// </summary>
        private const String ZFILE_NAME = "UID02590GUI";
		/// <summary>
		/// Assigned to oWebWxfPanel.ZZMUKI_EDITION during OnInit.
		/// </summary>
		private const String IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Created only in the access-granted branch of OnInit. Render adds function and print
        /// buttons to it inside try blocks that discard any exception.
        /// </summary>
        private XForm oXForm;
        /// <summary>
        /// Taken from dbTab.Panels in OnInit. It keeps values under the key "UID02590G" (lookup,
        /// column, stage, view_status, XMM_NO) that Render writes and a later ACTIVETAB retrieve
        /// reads back.
        /// </summary>
        private WebPanels objWebPanels;
        /// <summary>
        /// OnInit hands this object the live block, logon id, language, Trans, ReadMode and stage
        /// code before calling Initialize. OnRetrieve and _UserDef read its DATA_STATUS, and
        /// OnRetrieve also reads DATA_NUMBER.
        /// </summary>
        private UID02590GBB oBusinessLogic = new UID02590GBB();

		/// <summary>
		/// Answers the "ACCESS" check in OnInit that decides whether Authorize becomes true.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Shared event arguments: OnRetrieve and _UserDef fill UDEF_CODE, Data, Events,
		/// STATUS_CODE and Sender, and OnRetrieve passes the object to XRetrieves.
		/// </summary>
		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Per-request status store; OnInit reads the session keys from it and Render writes
		/// ZZXNowState and ZZStageCode back into it.
		/// </summary>
		private XStatus objXStatus = new XStatus();

		/// <summary>
		/// Its Text is the search value used by LOOKUP retrieves and by the where clauses in
		/// Process_Aft.
		/// </summary>
		private WebLookup objWebLookup = new WebLookup();
		/// <summary>
		/// Its Text is the chosen search column, "ZZLOOKUP_ANY_COLUMN", or a ';'-separated column
		/// list.
		/// </summary>
		private WebOption objWebOption = new WebOption();

        /// <summary>
        /// Collects panels, the form, toolbar, messages and exceptions, and renders the page in
        /// Render.
        /// </summary>
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        /// <summary>
        /// Main list panel. OnInit sets its USQL_CODE to empty, and both the window registration
        /// and the where-clause code in Process_Aft run only when USQL_CODE is non-empty.
        /// </summary>
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        private WebCellsPanel oWebWxfDetail = new WebCellsPanel();
		/// <summary>
		/// These read-only captions show the record's security codes, security right and add/change
		/// audit values; getValueFmEntity fills them, and SetValueToEntity does not read them back.
		/// </summary>
		private WebCaption objMMRHDTM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objMMRHDTM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objMMRHDTM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objMMRHDTM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objMMRHDTM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objMMRHDTM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objMMRHDTM_UZADD_DATE = new WebCaption();
		private WebCaption objMMRHDTM_UZADD_USER = new WebCaption();
		private WebCaption objMMRHDTM_UZCHG_DATE = new WebCaption();
		private WebCaption objMMRHDTM_UZCHG_USER = new WebCaption();
		private WebCaption objMMRHDTM_USECURITY_RIGHT = new WebCaption();
		/// <summary>
		/// Filled from ZZStageCode in Render.
		/// </summary>
		private WebCaption objMMRHDTM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Added to the form with STAGEU_STATUS "HIDDEN".
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		/// <summary>
		/// Holds the constant "UID02590G" and is registered through AuthObject rather than
		/// AddObject.
		/// </summary>
		private WebCaption objMMRHDTM_XUID_CODE = new WebCaption();

        /// <summary>
        /// Controls built at run time from the ZZCDF definitions in OnInit.
        /// </summary>
        private List<AComponent> _ZZCDFComponents = new List<AComponent>();
		private ZZCaptions objULabel = new ZZCaptions();
		private ZZUSRDefine objZZUSRDefine = new ZZUSRDefine();
        /// <summary>
        /// The eight editable controls below are the only values that SetValueToEntity and
        /// getValueFmEntity carry between the page and the entity.
        /// </summary>
        private WebTextBox objMMRHDTM_MM_NO = new WebTextBox();
        private WebTextBox objMMRHDTM_WH_CODE = new WebTextBox();
        private WebBrowser objMMRHDTM_WH_CODEBrw = new WebBrowser();
        private WebTextBox objVARIABLE_ITEM_NO = new WebTextBox();
        private WebBrowser objVARIABLE_ITEM_NOBrw = new WebBrowser();
        private WebFloatBox objVARIABLE_TRANS_QTY = new WebFloatBox();
        private WebTextBox objVARIABLE_TRANS_UDFX6_PREFIX = new WebTextBox();
        private WebFloatBox objVARIABLE_TRANS_UDFX6_INIT = new WebFloatBox();
        private WebFloatBox objVARIABLE_TRANS_UDFX6_FINAL = new WebFloatBox();
        private WebFloatBox objVARIABLE_TRANS_UDFX6_LEN = new WebFloatBox();
		private String _ATVT_CODE = "";
		/// <summary>
		/// Starts as "NONE". It is set to "DATA" after a successful add or update and copied from
		/// the business object after a retrieve or user-defined action. Render passes it to the
		/// toolbar.
		/// </summary>
		private String _DATA_STATUS = "NONE";
		/// <summary>
		/// Shared converter; each handler gives it the current ZZLiveBlock and Trans before it
		/// converts any values.
		/// </summary>
		private XConvert _Convert = new XConvert();
		private bool _AjaxCallback = false;

		public UID02590GUI()
		{
		}
		/// <summary>
		/// Nothing happens on a parent retrieve for this screen.
		/// </summary>
		public override void OnRetrieveParent(string cDefined_Code)
		{

		}
		/// <summary>
		/// Passes the call straight to _UserDef.
		/// </summary>
		public override void OnUserDef(string cAction_Code,string cDefined_Code)
		{
			_UserDef(cAction_Code, cDefined_Code);
		}
		/// <summary>
		/// Copies the eight editable controls into the given entity, with text fields through
		/// ToString and numeric fields through ToDecimal, then returns that same instance.
		/// Returning it lets callers write Update(SetValueToEntity(new ...)) on one line.
		/// </summary>
		private UID02590GEntity SetValueToEntity(UID02590GEntity _Entity)
		{
           _Entity.MM_NO = _Convert.ToString(objMMRHDTM_MM_NO.Text);
           _Entity.WH_CODE = _Convert.ToString(objMMRHDTM_WH_CODE.Text);
           _Entity.ITEM_NO = _Convert.ToString(objVARIABLE_ITEM_NO.Text);
           _Entity.TRANS_QTY = _Convert.ToDecimal(objVARIABLE_TRANS_QTY.Text);
           _Entity.TRANS_UDFX6_PREFIX = _Convert.ToString(objVARIABLE_TRANS_UDFX6_PREFIX.Text);
           _Entity.TRANS_UDFX6_INIT = _Convert.ToDecimal(objVARIABLE_TRANS_UDFX6_INIT.Text);
           _Entity.TRANS_UDFX6_FINAL = _Convert.ToDecimal(objVARIABLE_TRANS_UDFX6_FINAL.Text);
           _Entity.TRANS_UDFX6_LEN = _Convert.ToDecimal(objVARIABLE_TRANS_UDFX6_LEN.Text);
           return _Entity;
		}
		/// <summary>
		/// Reverse of SetValueToEntity for the eight editable fields. It also fills the security
		/// and audit captions, which therefore show whatever the entity holds after the business
		/// call.
		/// </summary>
		private void getValueFmEntity(UID02590GEntity _Entity)
		{
            objMMRHDTM_MM_NO.Text = _Convert.ToString(_Entity.MM_NO);
            objMMRHDTM_WH_CODE.Text = _Convert.ToString(_Entity.WH_CODE);
            objVARIABLE_ITEM_NO.Text = _Convert.ToString(_Entity.ITEM_NO);
            objVARIABLE_TRANS_QTY.Text = _Convert.ToString(_Entity.TRANS_QTY);
            objVARIABLE_TRANS_UDFX6_PREFIX.Text = _Convert.ToString(_Entity.TRANS_UDFX6_PREFIX);
            objVARIABLE_TRANS_UDFX6_INIT.Text = _Convert.ToString(_Entity.TRANS_UDFX6_INIT);
            objVARIABLE_TRANS_UDFX6_FINAL.Text = _Convert.ToString(_Entity.TRANS_UDFX6_FINAL);
            objVARIABLE_TRANS_UDFX6_LEN.Text = _Convert.ToString(_Entity.TRANS_UDFX6_LEN);
			this.objMMRHDTM_USECURITY_CODE1.Text = _Entity.USECURITY_CODE1;
			this.objMMRHDTM_USECURITY_CODE2.Text = _Entity.USECURITY_CODE2;
			this.objMMRHDTM_USECURITY_CODE3.Text = _Entity.USECURITY_CODE3;
			this.objMMRHDTM_USECURITY_CODE4.Text = _Entity.USECURITY_CODE4;
			this.objMMRHDTM_USECURITY_CODE5.Text = _Entity.USECURITY_CODE5;
			this.objMMRHDTM_USECURITY_CODE6.Text = _Entity.USECURITY_CODE6;
			this.objMMRHDTM_USECURITY_RIGHT.Text = _Entity.USECURITY_RIGHT.ToString();
			this.objMMRHDTM_UZADD_DATE.Text = _Entity.UZADD_DATE;
			this.objMMRHDTM_UZADD_USER.Text = _Entity.UZADD_USER;
			this.objMMRHDTM_UZCHG_DATE.Text = _Entity.UZCHG_DATE;
			this.objMMRHDTM_UZCHG_USER.Text = _Entity.UZCHG_USER;
		}
		/// <summary>
		/// Asks the business object for default values on a fresh entity and shows the eight
		/// editable fields only; the security and audit captions keep their previous text.
		/// </summary>
		public override void OnDefault()
		{
			UID02590GEntity oEntity = new UID02590GEntity();
			UID02590GEntity oResult = oBusinessLogic.Default(oEntity);
           objMMRHDTM_MM_NO.Text = _Convert.ToString(oResult.MM_NO);
           objMMRHDTM_WH_CODE.Text = _Convert.ToString(oResult.WH_CODE);
           objVARIABLE_ITEM_NO.Text = _Convert.ToString(oResult.ITEM_NO);
           objVARIABLE_TRANS_QTY.Text = _Convert.ToString(oResult.TRANS_QTY);
           objVARIABLE_TRANS_UDFX6_PREFIX.Text = _Convert.ToString(oResult.TRANS_UDFX6_PREFIX);
           objVARIABLE_TRANS_UDFX6_INIT.Text = _Convert.ToString(oResult.TRANS_UDFX6_INIT);
           objVARIABLE_TRANS_UDFX6_FINAL.Text = _Convert.ToString(oResult.TRANS_UDFX6_FINAL);
           objVARIABLE_TRANS_UDFX6_LEN.Text = _Convert.ToString(oResult.TRANS_UDFX6_LEN);

			// Copies the incoming event status and stage into the current state, which Render
			// later writes back to the status store. Every handler ends with this same pair.
			this.ZZXNowState = this.ZZEventStatus;
			this.ZZStageCode = this.ZZEventStage;
		}
		/// <summary>
		/// Has no body; OnDelete calls it between the commit and the follow-up retrieve.
		/// </summary>
		private void Empty()
		{

		}
		/// <summary>
		/// Chooses how the key for XRetrieves is found from cDefined_Code: LOOKUP searches by
		/// column, PICKUP decodes a passed number, ACTIVETAB restores the values saved by Render,
		/// and any other code uses the number box.
		/// </summary>
		public override void OnRetrieve(String cDefined_Code)
		{
			this.ATVT_CODE = "RETRIEVE";
			this.objXEventArgs.UDEF_CODE = cDefined_Code;
			// The converter must share the live block and writable context before the retrieve.
			this._Convert.ZZLiveBlock = this.ZZLiveBlock;
			this._Convert.Trans = this.Trans;
			
			UID02590GEntity oEntity = new UID02590GEntity();
			if (cDefined_Code == "LOOKUP") 
			{
				// With an option chosen, a single column is used as given. "ZZLOOKUP_ANY_COLUMN"
				// expands to both searchable columns.
				if (this.objWebOption.Text != "") 
				{
					if (this.objWebOption.Text!= "ZZLOOKUP_ANY_COLUMN") {
						this.oBusinessLogic.COLUMN_REFX =  this.objWebOption.Text;
						this.objWebPanels["UID02590G","lookup"]= this.objWebLookup.Text;
						this.objWebPanels["UID02590G","column"]= this.oBusinessLogic.COLUMN_REFX;
					} else {
						// The built string is ";MMRHDTM.MM_NO;MMRHDTM.WH_CODE". Its leading ';'
						// creates an empty first piece, which RemoveEmptyEntries drops in the
						// split below.
						string _COLUMN_REFX = "";
						_COLUMN_REFX = _COLUMN_REFX +";MMRHDTM.MM_NO";
						_COLUMN_REFX = _COLUMN_REFX +";MMRHDTM.WH_CODE";
						// Only this branch sets COLUMN_DATA; the single-column branches leave it
						// as it was.
						this.oBusinessLogic.COLUMN_DATA = this.objWebLookup.Text;
						this.oBusinessLogic.COLUMN_REFX = _COLUMN_REFX;
						this.objWebPanels["UID02590G","lookup"]= this.objWebLookup.Text;
						this.objWebPanels["UID02590G","column"]= "ZZLOOKUP_ANY_COLUMN";
					}
				} else {
					// With no option chosen, the search column defaults to "MM_NO". Its value is
					// also remembered in the panel store for the next ACTIVETAB.
					this.oBusinessLogic.COLUMN_REFX = "MM_NO";
					this.objWebPanels["UID02590G","lookup"]= this.objWebLookup.Text;
					this.objWebPanels["UID02590G","column"]= this.oBusinessLogic.COLUMN_REFX;
				}
				// Puts the lookup text under each column name. Example: lookup text "A1" with the
				// any-column list gives Data["MMRHDTM.MM_NO"]="A1" and
				// Data["MMRHDTM.WH_CODE"]="A1". With the default it gives only Data["MM_NO"]="A1".
				foreach (string _Column in this.oBusinessLogic.COLUMN_REFX.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
					this.objXEventArgs.Data[_Column] = this.objWebLookup.Text;
				}
			} else if (cDefined_Code == "PICKUP") {
				// ZZEventOpts is split into '|'-separated entries, each key and value are split on
				// '=', and the Spliter's DecodeBase64 option is switched on before MM_NO is read.
				String _ZZEventOpts = objXStatus["ZZEventOpts"];
				Spliter _spOpts = new Spliter(_ZZEventOpts);
				_spOpts.Separator = '|';
				_spOpts.Separatorb = '=';
				_spOpts.DecodeBase64 = true;
				_spOpts.Split();
				oEntity.MM_NO = _spOpts["MM_NO"];
			} else if (cDefined_Code == "ACTIVETAB") {
				// Reads back the lookup, column, stage, view status and number values that an
				// earlier LOOKUP and Render stored under "UID02590G".
				this.objWebLookup.Text = this.objWebPanels["UID02590G","lookup"];
				this.objWebOption.Text = this.objWebPanels["UID02590G","column"];
				this.ZZEventStage = this.objWebPanels["UID02590G","stage"];
				this.oWebWxfPanel.VIEW_STATUS = this.objWebPanels.getVContexts("UID02590G","view_status");
				// XMM_NO is the number box text that Render saved on the previous request.
				oEntity.MM_NO = this.objWebPanels["UID02590G","XMM_NO"];
			} else
			{
                // Covers "NEXT" from OnDelete and any other code not named above.
                oEntity.MM_NO = this.objMMRHDTM_MM_NO.Text;
			}
			UID02590GEntity oResult = oBusinessLogic.XRetrieves(this.objXEventArgs,oEntity);
			this.DATA_STATUS = oBusinessLogic.DATA_STATUS;
			// Exceptions go to the window here without being checked, and the controls are still
			// filled below.
			this.oWindow.Exceptions = oResult.Exceptions;

			ZZTrace.Write(ZFILE_NAME,"cDefined_Code =" + cDefined_Code);
			ZZTrace.Write(ZFILE_NAME,"DATA_NUMBER ="+ oBusinessLogic.DATA_NUMBER);
			// A LOOKUP fills the controls only when exactly one row matched (DATA_NUMBER == 1).
			// With zero or several matches the form keeps its current values. Every other code
			// fills the controls from the result.
			if (cDefined_Code == "LOOKUP")
			{
				if (oBusinessLogic.DATA_NUMBER == 1) {
					getValueFmEntity(oResult);
				}
			} else
			{
				getValueFmEntity(oResult);
			}
			this.ZZXNowState = this.ZZEventStatus;
			this.ZZStageCode = this.ZZEventStage;
		}
		/// <summary>
		/// Sends the control values to AddNew. With no exceptions it commits the writable context,
		/// shows the returned entity and marks DATA_STATUS "DATA". Otherwise it only hands the
		/// exceptions to the window and does not commit, and Process closes the context in its
		/// finally block.
		/// </summary>
		public override void OnAddNew()
		{
			this.ATVT_CODE = "ADDNEW";
			this._Convert.ZZLiveBlock = this.ZZLiveBlock;
			this._Convert.Trans = this.Trans;
			
			UID02590GEntity oEntity = new UID02590GEntity();
			UID02590GEntity oResult = oBusinessLogic.AddNew(SetValueToEntity(oEntity));
			if (oResult.Exceptions.Count ==0) 
			{
				// Commit comes before the controls are refreshed, so the page shows what was
				// saved.
				this.Trans.Commit();
				getValueFmEntity(oResult);
				this.ZZXNowState = this.ZZEventStatus;
				this.ZZStageCode = this.ZZEventStage;
				this.DATA_STATUS = "DATA";
			} else 
			{
				this.oWindow.Exceptions = oResult.Exceptions;
			}
		}
		/// <summary>
		/// Follows the same pattern as OnAddNew, with Update in place of AddNew.
		/// </summary>
		public override void OnUpdate()
		{
			ZZTrace.Write(ZFILE_NAME,"==============OnUpdate============b===============1-2");
			this.ATVT_CODE = "UPDATE";
			this._Convert.ZZLiveBlock = this.ZZLiveBlock;
			this._Convert.Trans = this.Trans;
			
			UID02590GEntity oEntity = new UID02590GEntity();
			UID02590GEntity oResult = oBusinessLogic.Update(SetValueToEntity(oEntity));
			if (oResult.Exceptions.Count == 0) 
			{
				this.Trans.Commit();
				getValueFmEntity(oResult);
				this.ZZXNowState = this.ZZEventStatus;
				this.ZZStageCode = this.ZZEventStage;
				this.DATA_STATUS = "DATA";
			} else 
			{
				this.oWindow.Exceptions = oResult.Exceptions;
			}
		}
        /// <summary>
        /// On a successful delete it commits and then calls OnRetrieve("NEXT"). That call takes the
        /// final branch there and retrieves using the number box text, which Empty leaves
        /// unchanged. ATVT_CODE ends up as "RETRIEVE", and DATA_STATUS comes from that retrieve.
        /// </summary>
        public override void OnDelete()
        {
            this.ATVT_CODE = "DELETE";
            this._Convert.ZZLiveBlock = this.ZZLiveBlock;
            this._Convert.Trans = this.Trans;

            UID02590GEntity oEntity = new UID02590GEntity();
            UID02590GEntity oResult = oBusinessLogic.Delete(SetValueToEntity(oEntity));
            if (oResult.Exceptions.Count == 0) 
			{
				this.Trans.Commit();
				Empty();
				OnRetrieve("NEXT");
				this.ZZXNowState = this.ZZEventStatus;
				this.ZZStageCode = this.ZZEventStage;
			} else 
			{
				this.oWindow.Exceptions = oResult.Exceptions;
			}
        }
		/// <summary>
		/// Fills the event arguments with the action, defined code, current state and sender
		/// "UID02590G". It then round-trips the controls through a fresh entity, which rewrites the
		/// eight editable fields in converted form and overwrites the captions with the fresh
		/// entity's values. No business method is called here; only its DATA_STATUS is copied.
		/// </summary>
		private void _UserDef(String cAction_Code,String cDefined_Code) 
		{
			this.objXEventArgs.UDEF_CODE = cDefined_Code;
			this.objXEventArgs.Events = cAction_Code;
			this.objXEventArgs.STATUS_CODE = this.ZZXNowState;
			this.objXEventArgs.Sender = "UID02590G";
			UID02590GEntity oEntity = SetValueToEntity(new UID02590GEntity());
			getValueFmEntity(oEntity);
			this.ZZXNowState = this.ZZEventStatus;
			this.ZZStageCode = this.ZZEventStage;
			ZZDebug.Write(ZFILE_NAME,cAction_Code +","+ cDefined_Code);
			this.DATA_STATUS = this.oBusinessLogic.DATA_STATUS;
		}
        /// <summary>
        /// Runs the base event dispatch only when OnInit set Authorize. Each kind of exception
        /// shows a message and rolls back the writable transaction. The finally block always closes
        /// it, on both success and failure paths.
        /// </summary>
        public override void Process()
        {
            try
            {
                if (this.Authorize)
                {
                    base.Process();
                }
            }
			catch(LogisticException lte)
			{
				ZZTrace.Write(ZFILE_NAME,"=========================================1");
				// The inner try keeps a failure while building the message from skipping the
				// rollback below.
				try 
				{
					// A license failure shows the caption "lbl_" plus the code, for example
					// "lbl_InvalidLicense". Any other logistic code is turned into a message box
					// through MessageInfo using the exception's name, code and reference.
					if (lte.Logistic == "LicenseNotAllow" || lte.Logistic == "InvalidLicense") {
						this.objULabel = new ZZCaptions();
						this.objULabel.LOGON_LANG = this.LOGON_LANG;
						this.objULabel.ZZLiveBlock = objXStatus["ZZLiveBlock"];
						this.objULabel.Trans = this.ReadMode;
						this.oWindow.XMessage = this.objULabel.Caption(this.UID_CODE, "lbl_" + lte.Logistic);
					} else {
						MessageInfo objMessageInfo = new MessageInfo();
						objMessageInfo.DbName = this.DbName;
						objMessageInfo.Trans = this.ReadMode;
						objMessageInfo.ZZLiveBlock = this.ZZLiveBlock;
						this.oWindow.MessageBox(objMessageInfo.XMessageInfo("UID02590G",lte.Name,lte.Logistic,lte.Refx));
						ZZTrace.Write(ZFILE_NAME,"LogisticException,"
							+"Message=["+ lte.Message 
							+"," + lte.Name + ",Logistic\\" + lte.Logistic + "," + lte.Refx + "]"
							+"<HR>Source=["+ lte.Source +"]"
							+"<HR>StackTrace=["+ lte.StackTrace +"]"
							+"<HR>TargetSite=["+ lte.TargetSite +"]");
					}
				}
				catch(Exception)
				{
				}
				ZZTrace.Write(ZFILE_NAME,"=========================================1-1");
				try 
				{
					ZZTrace.Write(ZFILE_NAME,"=========================================1-2");
					// Undoes any uncommitted work on the writable context. A failure of the
					// rollback itself is only traced.
					this.Trans.RollBack();
					ZZTrace.Write(ZFILE_NAME,"=========================================1-3");
				}
				catch(Exception e)
				{
					ZZTrace.Write(ZFILE_NAME,"=========================================1-4");
					ZZTrace.Write(ZFILE_NAME,"ObjectException,"
						+"Message=["+ e.Message 
						+"]"
						+"<HR>Source=["+ e.Source +"]"
						+"<HR>StackTrace=["+ e.StackTrace +"]"
						+"<HR>TargetSite=["+ e.TargetSite +"]");
				}
				ZZTrace.Write(ZFILE_NAME,"=========================================1-5");
			}
			catch(ObjectException oe)
			{
				ZZTrace.Write(ZFILE_NAME,"=========================================2");
				ZZTrace.Write(ZFILE_NAME,"ObjectException,"
					+"Message=["+ oe.Message 
					+"]"
					+"<HR>Source=["+ oe.Source +"]"
					+"<HR>StackTrace=["+ oe.StackTrace +"]"
					+"<HR>TargetSite=["+ oe.TargetSite +"]");
				this.oWindow.MessageBox(oe.Message);
				try 
				{
					this.Trans.RollBack();
				}
				catch(Exception)
				{
				}
			}
			catch (Exception e)
			{
				ZZTrace.Write(ZFILE_NAME,"=========================================3");
				ZZTrace.Write(ZFILE_NAME,"Exception,"
					+"Message=["+ e.Message 
					+"]"
					+"<HR>Source=["+ e.Source +"]"
					+"<HR>StackTrace=["+ e.StackTrace +"]"
					+"<HR>TargetSite=["+ e.TargetSite +"]");
				this.oWindow.MessageBox(e.Message);
				try 
				{
					this.Trans.RollBack();
				}
				catch(Exception)
				{
				}
			}
            finally
            {
				
                // Runs on success, on failure and when Authorize is false, so Trans is closed
                // after every Process call.
                this.Trans.Close();
				ZZDebug.Write(ZFILE_NAME , "Finally");
            }
        }
        /// <summary>
        /// Adds search filters to the main list panel, runs both panels against the read-only
        /// context and checks the live block in. Any exception is only traced, so a failure here
        /// does not stop the page from rendering.
        /// </summary>
        public override void Process_Aft()
        {
			oWebWxfPanel.ZZEventArgs = this.ZZEventArgs;
			try 
			{
			if (oWebWxfPanel.USQL_CODE != "") 
			{
				// Filters are added only when both a column option and a search value are present.
				if (this.objWebOption.Text != "" && this.objWebLookup.Text != "") {
					string _COLUMN_REFX = "";
					_COLUMN_REFX = _COLUMN_REFX + ";MMRHDTM.MM_NO";
					_COLUMN_REFX = _COLUMN_REFX + ";MMRHDTM.WH_CODE";
					ZZTrace.Write(ZFILE_NAME , "lookup_xxxxxx" + this.objWebOption.Text);
					// An option containing ';' is passed on as a column list. Exactly
					// "ZZLOOKUP_ANY_COLUMN" is replaced by the two built columns. Any other value,
					// such as "MMRHDTM.WH_CODE", becomes a single-column clause with an empty
					// first argument.
					if (this.objWebOption.Text.IndexOf(";") >= 0) {
						oWebWxfPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",this.objWebOption.Text,this.objWebLookup.Text);
					} else if (this.objWebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
						oWebWxfPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",_COLUMN_REFX,this.objWebLookup.Text);
					} else {
						oWebWxfPanel.AddXWhereClause("",this.objWebOption.Text,this.objWebLookup.Text);
					}
				}
				// A lnk_MMRHDTM_MM_NO request value narrows the list to that number.
				if (ZZGeneral.XRequest("lnk_MMRHDTM_MM_NO") != "") {
					oWebWxfPanel.AddSimpleWhereClause("MMRHDTM","MM_NO",ZZGeneral.XRequest("lnk_MMRHDTM_MM_NO"));
				}
			}
			if (oWebWxfDetail.USQL_CODE != "") 
			{

			}
			// Both panels read through ReadMode, not the writable Trans.
			oWebWxfPanel.Trans = this.ReadMode;
			oWebWxfPanel.DbName = this.DbName;
			oWebWxfDetail.Trans = this.ReadMode;
			oWebWxfDetail.DbName = this.DbName;
			oWebWxfPanel.Process();
			oWebWxfDetail.Process();


			// CheckIn is reached only when every step above completed without throwing.
			XLiveManagement _oXLiveManagement = XLiveManagement.getInstance();
			_oXLiveManagement.DbName = this.DbName;
			_oXLiveManagement.CheckIn(this.ZZLiveBlock,this.DbName,this.UID_CODE);
			}
			catch(Exception e)
			{
				ZZTrace.Write(ZFILE_NAME,
					"Exception,"
					+"Message=["+ e.Message 
					+"]"
					+"<HR>Source=["+ e.Source +"]"
					+"<HR>StackTrace=["+ e.StackTrace +"]"
					+"<HR>TargetSite=["+ e.TargetSite +"]");
			}
			finally
			{
			}
        }
        /// <summary>
        /// Preloads the number box from the lnk_MMRHDTM_MM_NO request value. OnInit calls it only
        /// when ZZXNowBlock is empty in the status store.
        /// </summary>
        private void _Initialize()
        {           
			if (ZZGeneral.XRequest("lnk_MMRHDTM_MM_NO") != "") {
				objMMRHDTM_MM_NO.Text = ZZGeneral.XRequest("lnk_MMRHDTM_MM_NO");
			}
		}
		/// <summary>
		/// Builds everything the later steps need, in order: the status store, the session values,
		/// both stream contexts, the language, the logon id, captions, panels and then the
		/// authorization chain. The window, business object and initial number are set up after the
		/// chain on every path.
		/// </summary>
		public override void OnInit(HttpContext objHttpContext)
		{
			this.UID_CODE = "UID02590G";
			DbName = ZZGeneral.DbName();
			
			// The status store must be initialised before any key is read from it below.
			objXStatus.OnInit(objHttpContext);
			objXStatus["ZZXUID_CODE"] = this.UID_CODE;
			objXStatus["ZZUSQL_CODE"] = "";
			
			this.ZZLiveBlock = objXStatus["ZZLiveBlock"];
			this.ZZEventStatus = objXStatus["ZZEventStatus"];
			this.ZZEventStage = objXStatus["ZZEventStage"];
			this.ZZEventArgs = objXStatus["ZZEventArgs"];
			this.ZZXNowState = objXStatus["ZZXNowState"];
			this.ZZStageCode = objXStatus["ZZStageCode"];
			this.LOGON_LANG = objXStatus["LOGON_LANG"];
			this.oWindow.ZZLiveBlock = this.ZZLiveBlock;
			//=============================
			this.Trans = new StreamContext(); 
			this.Trans.DbName = this.DbName;
			this.Trans.Writeable = true;
			this.Trans.LOGON_LANG = this.LOGON_LANG;
			this.Trans.ZZLiveBlock = this.ZZLiveBlock;
			//=============================
			this.ReadMode = new StreamContext(); 
			this.ReadMode.DbName = this.DbName;
			this.ReadMode.LOGON_LANG = this.LOGON_LANG;
			this.ReadMode.ZZLiveBlock = this.ZZLiveBlock;
			this.ReadMode.Writeable = false;
			//=============================
			XLiveManagement _oXLiveManagement = XLiveManagement.getInstance();
			_oXLiveManagement.DbName = this.DbName;
			// When the status store has no language, it is taken from the live block if one exists
			// and stored back so that later requests find it.
			if (this.LOGON_LANG == "") {
				object oLive = _oXLiveManagement[this.ZZLiveBlock];
				if (oLive != null) 
				{
					XLiveBlock oBlock = (XLiveBlock) oLive;
					this.LOGON_LANG = oBlock.LOGON_LANG;
					objXStatus["LOGON_LANG"] = this.LOGON_LANG;
				}
			}
			//==============================
			this.ZZLOGON_ID = _oXLiveManagement.ZZLOGON_ID(this.ZZLiveBlock);
			this.objULabel = new ZZCaptions();
			this.objULabel.ZZLiveBlock = objXStatus["ZZLiveBlock"];
			this.objULabel.Trans = this.ReadMode;
			this.objULabel.DbName = this.DbName;
			this.objULabel.LOGON_LANG = this.LOGON_LANG;
			//==============================
			this.oWebWxfPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			this.oWebWxfPanel.LOGON_LANG = this.LOGON_LANG;
			this.oWebWxfDetail.LOGON_LANG = this.LOGON_LANG;
            this.oWebWxfPanel.Name = "Wxf";
            this.oWebWxfDetail.Name = "Dtl";
            //==============================
			this._DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
			this._DocsPermission.Trans =this.ReadMode;           
            this.oBusinessLogic.ZZLiveBlock = this.ZZLiveBlock;
			
			dbTab objTab = new dbTab();
			objTab.ZZLiveBlock = this.ZZLiveBlock;
			objTab.UID_CODE = this.UID_CODE;
			objTab.LOGON_LANG = this.LOGON_LANG;
			objTab.Trans = this.ReadMode;
			objTab.Create();
			this.objWebPanels = objTab.Panels;
			this.oWindow.AddPanels(this.objWebPanels);
						
			ZZSetting _Setting = new ZZSetting();
			_Setting.Trans = this.Trans;
			// Checks run in order: an empty logon id gives "lbl_Sessiontimeout", a failed request
			// check gives "lbl_InValidLogin", and a passing ACCESS right builds the form. Anything
			// else gives "lbl_AccessRight". Only the access branch sets Authorize to true, which
			// Process needs before it dispatches.
			if (this.ZZLOGON_ID.Equals("")) 
			{
				this.Authorize = false;
				this.oWindow.XMessage = this.objULabel.Caption(this.UID_CODE , "lbl_Sessiontimeout");
			}
			else if (!(_oXLiveManagement.CheckValidRequest(this.ZZLiveBlock)))
			{
				this.Authorize = false;
				this.oWindow.XMessage = this.objULabel.Caption(this.UID_CODE , "lbl_InValidLogin");
			}
			else if (this._DocsPermission.AccessRight(this.UID_CODE,this.ZZLOGON_ID,"ACCESS"))
			{
				this.Authorize = true;
				this.oBusinessLogic.ZZLOGON_ID = this.ZZLOGON_ID;
				this.objULabel.LoadCaption();//預設所有Caption
				//===========================================
				this.objWebOption.Name ="Txt_Quick_Field";
				this.objWebOption.STAGEU_STATUS = "VIEW";
				this.objWebOption.UID_STAGE_CODE = "VIEW";
				// The ZZLOOKUP_ANY_COLUMN setting, whose default argument is "YES", adds the
				// any-column option first and switches the option control to hidden.
				bool bAnyColumn = _Setting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
				if (bAnyColumn) {
					objWebOption.Add("ZZLOOKUP_ANY_COLUMN",this.objULabel.Caption(this.UID_CODE,"lbl_ZZLOOKUP_ANY_COLUMN"));
					this.objWebOption.STAGEU_STATUS = "HIDDEN";
					this.objWebOption.STAGE_CODE = "HIDDEN";
				}
				//==========================
				objWebOption.Add("MMRHDTM.MM_NO" , objULabel.Caption(UID_CODE,"lbl_MM_NO"));
				objWebOption.Add("MMRHDTM.WH_CODE" , objULabel.Caption(UID_CODE,"lbl_WH_CODE"));
				// The lookup uses query code "QDD02590G" and offers the options built above.
				objWebLookup.UGET_CODE = "QDD02590G";
				objWebLookup.ZZLiveBlock = objXStatus["ZZLiveBlock"];
				objWebLookup.LOGON_LANG = this.LOGON_LANG;
				objWebLookup.Trans = this.ReadMode;
				objWebLookup.XWebOption = objWebOption;
				
				XOption _XOption = new XOption();
				_XOption.ZZLiveBlock = objXStatus["ZZLiveBlock"];
				_XOption.UID_CODE = this.UID_CODE;
				_XOption.Trans = this.ReadMode;
				_XOption.LOGON_LANG = this.LOGON_LANG;
				
				XDepend _XDepend = new XDepend();
				_XDepend.ZZLiveBlock = objXStatus["ZZLiveBlock"];
				_XDepend.UID_CODE = this.UID_CODE;
				_XDepend.Trans = this.ReadMode;
				_XDepend.LOGON_LANG = this.LOGON_LANG;
				_XDepend.ZZLOGON_ID = this.ZZLOGON_ID;
				ZZCDF _ZZCDF = new ZZCDF();
				_ZZCDF.UID_CODE = this.UID_CODE;
				_ZZCDF.Trans = this.ReadMode;
				_ZZCDF.LOGON_LANG = this.LOGON_LANG;
				
				//==================================================
                oXForm = new XForm();
                oXForm.ZZLiveBlock = this.ZZLiveBlock;
                oXForm.UID_CODE = this.UID_CODE;
                oXForm.DbName = this.DbName;
				oXForm.LOGON_LANG = this.LOGON_LANG;
				
				// The number field has length 12, an empty stage status and is not compulsory. The
				// other seven editable fields use "VIEW" and are compulsory. Index values rise by
				// 1000 from 102000 here to 109000 for the length field.
				objMMRHDTM_MM_NO.Name = "Txt_MMRHDTM_MM_NO";
				objMMRHDTM_MM_NO.OnBlurEvents = "";
				objMMRHDTM_MM_NO.Length = 12;
				objMMRHDTM_MM_NO.Height = 0;
				objMMRHDTM_MM_NO.Decimal_Point = 0;
				objMMRHDTM_MM_NO.STAGEU_STATUS = "";
				objMMRHDTM_MM_NO.Compulsory = false;
				objMMRHDTM_MM_NO.Caption = objULabel.Caption(this.UID_CODE , "lbl_MM_NO");
                objMMRHDTM_MM_NO.COLSPAN  = 1;
                objMMRHDTM_MM_NO.ROWSPAN  = 1;
                objMMRHDTM_MM_NO.Index  = 102000;
				objMMRHDTM_MM_NO.NEW_LINE = true;
				objMMRHDTM_MM_NO.NEW_CELL = true;
				objMMRHDTM_MM_NO.LINE_REVEAL = false;
				oXForm.AddObject( objMMRHDTM_MM_NO );
				objMMRHDTM_WH_CODE.Name = "Txt_MMRHDTM_WH_CODE";
				objMMRHDTM_WH_CODE.OnBlurEvents = "";
				objMMRHDTM_WH_CODE.Length = 8;
				objMMRHDTM_WH_CODE.Height = 0;
				objMMRHDTM_WH_CODE.Decimal_Point = 0;
				objMMRHDTM_WH_CODE.STAGEU_STATUS = "VIEW";
				objMMRHDTM_WH_CODE.Compulsory = true;
				objMMRHDTM_WH_CODE.Caption = objULabel.Caption(this.UID_CODE , "lbl_WH_CODE");
                objMMRHDTM_WH_CODE.COLSPAN  = 1;
                objMMRHDTM_WH_CODE.ROWSPAN  = 1;
                objMMRHDTM_WH_CODE.Index  = 103000;
				objMMRHDTM_WH_CODE.NEW_LINE = true;
				objMMRHDTM_WH_CODE.NEW_CELL = true;
				objMMRHDTM_WH_CODE.LINE_REVEAL = false;
				oXForm.AddObject( objMMRHDTM_WH_CODE );
				{
					objMMRHDTM_WH_CODE.Browser = objMMRHDTM_WH_CODEBrw;
					objMMRHDTM_WH_CODEBrw.UGET_CODE = "WH_CODE";
					objMMRHDTM_WH_CODEBrw.Data_Viewer = "";
                    objMMRHDTM_WH_CODEBrw.ACTIVE_FIELD = "WHCDTBM.WH_CODE";
					objMMRHDTM_WH_CODE.OnBlurEvents = "RefreshData('WH_CODE','XREF','Txt_MMRHDTM_WH_CODE');";
					objMMRHDTM_WH_CODE.UGET_CODE = "WH_CODE";
                }
				objVARIABLE_ITEM_NO.Name = "Txt_VARIABLE_ITEM_NO";
				objVARIABLE_ITEM_NO.OnBlurEvents = "";
				objVARIABLE_ITEM_NO.Length = 18;
				objVARIABLE_ITEM_NO.Height = 0;
				objVARIABLE_ITEM_NO.Decimal_Point = 0;
				objVARIABLE_ITEM_NO.STAGEU_STATUS = "VIEW";
				objVARIABLE_ITEM_NO.Compulsory = true;
				objVARIABLE_ITEM_NO.Caption = objULabel.Caption(this.UID_CODE , "lbl_ITEM_NO");
                objVARIABLE_ITEM_NO.COLSPAN  = 1;
                objVARIABLE_ITEM_NO.ROWSPAN  = 1;
                objVARIABLE_ITEM_NO.Index  = 104000;
				objVARIABLE_ITEM_NO.NEW_LINE = true;
				objVARIABLE_ITEM_NO.NEW_CELL = true;
				objVARIABLE_ITEM_NO.LINE_REVEAL = false;
				oXForm.AddObject( objVARIABLE_ITEM_NO );
				{
					objVARIABLE_ITEM_NO.Browser = objVARIABLE_ITEM_NOBrw;
					objVARIABLE_ITEM_NOBrw.UGET_CODE = "ITEM_NO";
					objVARIABLE_ITEM_NOBrw.Data_Viewer = "";
                    objVARIABLE_ITEM_NOBrw.ACTIVE_FIELD = "PARTBLM.ITEM_NO";
					objVARIABLE_ITEM_NO.OnBlurEvents = "RefreshData('ITEM_NO','XREF','Txt_VARIABLE_ITEM_NO');";
					objVARIABLE_ITEM_NO.UGET_CODE = "ITEM_NO";
                }
				objVARIABLE_TRANS_QTY.Name = "Txt_VARIABLE_TRANS_QTY";
				objVARIABLE_TRANS_QTY.OnBlurEvents = "";
				objVARIABLE_TRANS_QTY.Length = 10;
				objVARIABLE_TRANS_QTY.Height = 0;
				// The quantity field is the only built-in field with two decimal places; the rest
				// use zero.
				objVARIABLE_TRANS_QTY.Decimal_Point = 2;
				objVARIABLE_TRANS_QTY.STAGEU_STATUS = "VIEW";
				objVARIABLE_TRANS_QTY.Compulsory = true;
				objVARIABLE_TRANS_QTY.Caption = objULabel.Caption(this.UID_CODE , "lbl_TRANS_QTY");
                objVARIABLE_TRANS_QTY.COLSPAN  = 1;
                objVARIABLE_TRANS_QTY.ROWSPAN  = 1;
                objVARIABLE_TRANS_QTY.Index  = 105000;
				objVARIABLE_TRANS_QTY.NEW_LINE = true;
				objVARIABLE_TRANS_QTY.NEW_CELL = true;
				objVARIABLE_TRANS_QTY.LINE_REVEAL = false;
				oXForm.AddObject( objVARIABLE_TRANS_QTY );
				objVARIABLE_TRANS_UDFX6_PREFIX.Name = "Txt_VARIABLE_TRANS_UDFX6_PREFIX";
				objVARIABLE_TRANS_UDFX6_PREFIX.OnBlurEvents = "";
				objVARIABLE_TRANS_UDFX6_PREFIX.Length = 6;
				objVARIABLE_TRANS_UDFX6_PREFIX.Height = 0;
				objVARIABLE_TRANS_UDFX6_PREFIX.Decimal_Point = 0;
				objVARIABLE_TRANS_UDFX6_PREFIX.STAGEU_STATUS = "VIEW";
				objVARIABLE_TRANS_UDFX6_PREFIX.Compulsory = true;
				objVARIABLE_TRANS_UDFX6_PREFIX.Caption = objULabel.Caption(this.UID_CODE , "lbl_TRANS_UDFX6_PREFIX");
                objVARIABLE_TRANS_UDFX6_PREFIX.COLSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_PREFIX.ROWSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_PREFIX.Index  = 106000;
				objVARIABLE_TRANS_UDFX6_PREFIX.NEW_LINE = true;
				objVARIABLE_TRANS_UDFX6_PREFIX.NEW_CELL = true;
				objVARIABLE_TRANS_UDFX6_PREFIX.LINE_REVEAL = false;
				oXForm.AddObject( objVARIABLE_TRANS_UDFX6_PREFIX );
				objVARIABLE_TRANS_UDFX6_INIT.Name = "Txt_VARIABLE_TRANS_UDFX6_INIT";
				objVARIABLE_TRANS_UDFX6_INIT.OnBlurEvents = "";
				objVARIABLE_TRANS_UDFX6_INIT.Length = 8;
				objVARIABLE_TRANS_UDFX6_INIT.Height = 0;
				objVARIABLE_TRANS_UDFX6_INIT.Decimal_Point = 0;
				objVARIABLE_TRANS_UDFX6_INIT.STAGEU_STATUS = "VIEW";
				objVARIABLE_TRANS_UDFX6_INIT.Compulsory = true;
				objVARIABLE_TRANS_UDFX6_INIT.Caption = objULabel.Caption(this.UID_CODE , "lbl_TRANS_UDFX6_INIT");
                objVARIABLE_TRANS_UDFX6_INIT.COLSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_INIT.ROWSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_INIT.Index  = 107000;
				objVARIABLE_TRANS_UDFX6_INIT.NEW_LINE = true;
				objVARIABLE_TRANS_UDFX6_INIT.NEW_CELL = true;
				objVARIABLE_TRANS_UDFX6_INIT.LINE_REVEAL = false;
				oXForm.AddObject( objVARIABLE_TRANS_UDFX6_INIT );
				objVARIABLE_TRANS_UDFX6_FINAL.Name = "Txt_VARIABLE_TRANS_UDFX6_FINAL";
				objVARIABLE_TRANS_UDFX6_FINAL.OnBlurEvents = "";
				objVARIABLE_TRANS_UDFX6_FINAL.Length = 8;
				objVARIABLE_TRANS_UDFX6_FINAL.Height = 0;
				objVARIABLE_TRANS_UDFX6_FINAL.Decimal_Point = 0;
				objVARIABLE_TRANS_UDFX6_FINAL.STAGEU_STATUS = "VIEW";
				objVARIABLE_TRANS_UDFX6_FINAL.Compulsory = true;
				objVARIABLE_TRANS_UDFX6_FINAL.Caption = objULabel.Caption(this.UID_CODE , "lbl_TRANS_UDFX6_FINAL");
                objVARIABLE_TRANS_UDFX6_FINAL.COLSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_FINAL.ROWSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_FINAL.Index  = 108000;
				objVARIABLE_TRANS_UDFX6_FINAL.NEW_LINE = true;
				objVARIABLE_TRANS_UDFX6_FINAL.NEW_CELL = true;
				objVARIABLE_TRANS_UDFX6_FINAL.LINE_REVEAL = false;
				oXForm.AddObject( objVARIABLE_TRANS_UDFX6_FINAL );
				objVARIABLE_TRANS_UDFX6_LEN.Name = "Txt_VARIABLE_TRANS_UDFX6_LEN";
				objVARIABLE_TRANS_UDFX6_LEN.OnBlurEvents = "";
				objVARIABLE_TRANS_UDFX6_LEN.Length = 1;
				objVARIABLE_TRANS_UDFX6_LEN.Height = 0;
				objVARIABLE_TRANS_UDFX6_LEN.Decimal_Point = 0;
				objVARIABLE_TRANS_UDFX6_LEN.STAGEU_STATUS = "VIEW";
				objVARIABLE_TRANS_UDFX6_LEN.Compulsory = true;
				objVARIABLE_TRANS_UDFX6_LEN.Caption = objULabel.Caption(this.UID_CODE , "lbl_TRANS_UDFX6_LEN");
                objVARIABLE_TRANS_UDFX6_LEN.COLSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_LEN.ROWSPAN  = 1;
                objVARIABLE_TRANS_UDFX6_LEN.Index  = 109000;
				objVARIABLE_TRANS_UDFX6_LEN.NEW_LINE = true;
				objVARIABLE_TRANS_UDFX6_LEN.NEW_CELL = true;
				objVARIABLE_TRANS_UDFX6_LEN.LINE_REVEAL = false;
				oXForm.AddObject( objVARIABLE_TRANS_UDFX6_LEN );
				//==================================================
				_ZZCDF.Process();
				AComponent oComponent;
				foreach (XContext ocdf in _ZZCDF.ZZCDFS) 
				{
					// The type code picks the control: "D" gives a date box, "L" a check box, "N"
					// a float box, and any other code a text box.
					if (ocdf.getValue("CDF_TP_CODE") == "D") {
						oComponent = new WebDateBox();
					} else if (ocdf.getValue("CDF_TP_CODE") == "L") {
						oComponent = new WebCheckBox();
					} else if (ocdf.getValue("CDF_TP_CODE") == "N") {
						oComponent = new WebFloatBox();
					} else {
						oComponent = new WebTextBox();
					}
                    // The name is "Txt_CDF_" plus the definition code, for example code "A1" gives
                    // "Txt_CDF_A1".
                    oComponent.Name = "Txt_CDF_" + ocdf.getValue("CDF_CODE");
					oComponent.Length = ocdf.getInteger("CDF_LENGTH");
					oComponent.Height = 1;
					oComponent.Decimal_Point = ocdf.getInteger("DECIMAL_POINT");
					oComponent.STAGEU_STATUS = ocdf.getValue("STAGEU_STATUS");
					// A field is compulsory exactly when its column is not nullable.
					oComponent.Compulsory = !ocdf.getBoolean("COLUMN_NULLABLE");
					// A non-empty LABEL_ID is looked up as a caption; otherwise CDF_NAME01 is used
					// as the text.
					if (ocdf.getValue("LABEL_ID") != "") {
						oComponent.Caption = this.objULabel.Caption(this.UID_CODE, ocdf.getValue("LABEL_ID"));
					} else {
						oComponent.Caption = ocdf.getValue("CDF_NAME01");
					}
					oComponent.COLSPAN = 1;
					oComponent.ROWSPAN = 1;
					oComponent.Index = ocdf.getInteger("ORDINAL");
					oComponent.NEW_LINE = true;
					oComponent.NEW_CELL = true;
					oComponent.LINE_REVEAL = false;
					oComponent.OBJECT_CLASS = "";
					this._ZZCDFComponents.Add(oComponent);
					oXForm.AddObject(oComponent);
				}
				
				objZZUSRDefine.ZZLiveBlock = this.ZZLiveBlock;
				objZZUSRDefine.UID_CODE = this.UID_CODE;
				objZZUSRDefine.Trans = this.ReadMode;
				objZZUSRDefine.DbName = DbName;
				objZZUSRDefine.STAGE_CODE = this.ZZStageCode;
				objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
				objDATA_VFS_UXDIR_CODE.Caption = this.objULabel.Caption(this.UID_CODE , "lbl_UXDIR_CODE");
				objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
				objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
				objDATA_VFS_UXDIR_CODE.Index = 102002;
				objDATA_VFS_UXDIR_CODE.STAGEU_STATUS = "HIDDEN";
				oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
				objMMRHDTM_XUID_CODE.NEW_LINE = true;
				objMMRHDTM_XUID_CODE.Name = "Txt_MMRHDTM_XUID_CODE";
				objMMRHDTM_XUID_CODE.Caption = objULabel.Caption(this.UID_CODE , "lbl_XUID_CODE");
				objMMRHDTM_XUID_CODE.Text = "UID02590G";
				oXForm.AuthObject(objMMRHDTM_XUID_CODE);
				objULabel.Caption(this.UID_CODE , "lbl_XUID_CODE");
				// XAction must run before its Depends list is handed to the form.
				_XDepend.XAction();
				oXForm.AddXDepend(_XDepend.Depends);
				oWindow.AddWebForm(this.oXForm);
				if (this.ZZEventStatus == "ADDNEW") {
					
				}else if (this.ZZEventStatus == "UPDATE") {
					
				}
				// The detail panel uses a page size of 10 and a height of 200, while the main
				// panel pages by 15.
				oWebWxfPanel.UID_CODE = this.UID_CODE;
				oWebWxfPanel.ZZLOGON_ID = this.ZZLOGON_ID;
				oWebWxfPanel.USQL_CODE = "";
				oWebWxfPanel.ZZLiveBlock = this.ZZLiveBlock;
				oWebWxfPanel.LOGON_LANG = this.LOGON_LANG;
				oWebWxfPanel.STAGEU_STATUS = "VIEW";
				oWebWxfPanel.IsRender = true;
				oWebWxfPanel.PageSize = 15;
				oWebWxfDetail.UID_CODE = this.UID_CODE;
				oWebWxfDetail.ZZLOGON_ID = this.ZZLOGON_ID;
				oWebWxfDetail.USQL_CODE = "";
				oWebWxfDetail.ZZLiveBlock = this.ZZLiveBlock;
				oWebWxfDetail.LOGON_LANG = this.LOGON_LANG;
				oWebWxfDetail.STAGEU_STATUS = "VIEW";
				oWebWxfDetail.IsRender = true;
				oWebWxfDetail.PageSize = 10;
				oWebWxfDetail.WxfLook_Up = false;
				oWebWxfDetail.Height = 200;
				// With USQL_CODE set to empty just above, neither check adds a panel to the
				// window.
				if (oWebWxfPanel.USQL_CODE != "") {
					oWindow.AddWxfPanel(oWebWxfPanel);
				}
				if (oWebWxfDetail.USQL_CODE != "") {
					oWindow.AddWxfDetail(oWebWxfDetail);
				}
			}
			else
			{
			    this.objULabel.ZZLiveBlock = objXStatus["ZZLiveBlock"];
				this.oWindow.XMessage = this.objULabel.Caption(this.UID_CODE , "lbl_AccessRight");
				this.Authorize = false;
			}
			// Runs on every authorization path, so the window is initialised even when access was
			// refused.
			this.oWindow.DbName = DbName;
			this.oWindow.OnInit(objHttpContext);
			if (objXStatus["ZZXNowBlock"] == "") 
			{
				_Initialize();
			}
			// The business object gets its contexts and stage here on every path, after the
			// authorization chain, and only then is initialised.
			this.oBusinessLogic.LOGON_LANG = this.LOGON_LANG;
			this.oBusinessLogic.Trans = this.Trans;
			this.oBusinessLogic.ReadMode = this.ReadMode;
			this.oBusinessLogic.STAGE_CODE = objXStatus["ZZStageCode"];
			this.oBusinessLogic.Initialize();
        }
        /// <summary>
        /// Saves the panel view status, stage and number for a later ACTIVETAB request, builds the Generate
        /// toolbar and the function and print buttons, then writes state back to the status store
        /// before the window renders.
        /// </summary>
        public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
			// Traces whether the panel store exists before it is written to.
			ZZDebug.Write(ZFILE_NAME, this.objWebPanels == null);
			// These three values are what an ACTIVETAB retrieve reads back on the next request.
			this.objWebPanels.setValue("UID02590G","view_status",this.oWebWxfPanel.VIEW_STATUS);
			this.objWebPanels["UID02590G","stage"] = this.ZZStageCode;
			this.objWebPanels["UID02590G","XMM_NO"] = this.objMMRHDTM_MM_NO.Text;
			//======================ToolBar======================
			dbToolbar objBarGET = new dbToolbar();
			// The toolbar receives DATA_STATUS, so it reflects whether the last handler left
			// "NONE" or "DATA".
			objBarGET.BTNS_CODE = "Generate;";
			objBarGET.UID_CODE = this.UID_CODE;
			objBarGET.STAGE_CODE = this.ZZStageCode;
			objBarGET.Trans = this.ReadMode;
			objBarGET.LOGON_LANG = this.LOGON_LANG;
			objBarGET.DATA_STATUS = this.DATA_STATUS;
			objBarGET.Create();
			this.objWebBTNS = objBarGET.XWebBTNS;
			
			ZZBTNS _objFuns = new ZZBTNS();
			_objFuns.BTNS_CODE = "UID02590G_FUNS;Basic_VFS";
			_objFuns.UID_CODE = this.UID_CODE;
			_objFuns.BTN_CLASS_CODE = "FUNS";
			_objFuns.LOGON_LANG = this.LOGON_LANG;
			_objFuns.STAGE_CODE = this.ZZStageCode;
			_objFuns.Trans = this.ReadMode;
			_objFuns.Action();
			// Any exception while adding the function buttons is discarded, so a failure there
			// does not stop rendering.
			try {
				if (_objFuns.BTNS != null) oXForm.AddXFuns(_objFuns.BTNS);
			} catch (Exception) {
			}
			
			ZZBTNS _objPRINT = new ZZBTNS();
			_objPRINT.BTNS_CODE = "ADVANCE;UID02590G";
			_objPRINT.UID_CODE = this.UID_CODE;
			_objPRINT.BTN_CLASS_CODE = "PRINT";
			_objPRINT.STAGE_CODE = this.ZZStageCode;
			_objPRINT.Trans = this.ReadMode;
			_objPRINT.LOGON_LANG = this.LOGON_LANG;
			_objPRINT.Action();
			try {
				if (_objPRINT.BTNS != null) oXForm.AddXPrints(_objPRINT.BTNS);
			} catch (Exception) {
			}
			this.oWindow.AddToolBar(this.objWebBTNS);
           	objZZUSRDefine.ZZLiveBlock = this.ZZLiveBlock;
           	objZZUSRDefine.UID_CODE = this.UID_CODE;
			objZZUSRDefine.STAGE_CODE = this.ZZStageCode;
			objZZUSRDefine.Trans = this.ReadMode;
			objMMRHDTM_USTAGE_CODE.Text = this.ZZStageCode;
			// Each editable field is handed to USRDefine with its table name and column name.
			objZZUSRDefine.USRDefine(objMMRHDTM_MM_NO , "MMRHDTM" , "MM_NO");
			objZZUSRDefine.USRDefine(objMMRHDTM_WH_CODE , "MMRHDTM" , "WH_CODE");
			objZZUSRDefine.USRDefine(objVARIABLE_ITEM_NO , "VARIABLE" , "ITEM_NO");
			objZZUSRDefine.USRDefine(objVARIABLE_TRANS_QTY , "VARIABLE" , "TRANS_QTY");
			objZZUSRDefine.USRDefine(objVARIABLE_TRANS_UDFX6_PREFIX , "VARIABLE" , "TRANS_UDFX6_PREFIX");
			objZZUSRDefine.USRDefine(objVARIABLE_TRANS_UDFX6_INIT , "VARIABLE" , "TRANS_UDFX6_INIT");
			objZZUSRDefine.USRDefine(objVARIABLE_TRANS_UDFX6_FINAL , "VARIABLE" , "TRANS_UDFX6_FINAL");
			objZZUSRDefine.USRDefine(objVARIABLE_TRANS_UDFX6_LEN , "VARIABLE" , "TRANS_UDFX6_LEN");
			//====Property====
			this.oWindow.UID_STAGE_CODE = this.ZZXNowState;
			this.oWindow.STAGE_CODE = this.ZZStageCode;
			
			// Writes the current state and stage back to the status store, so the next request's
			// OnInit reads them again.
			objXStatus["ZZXNowState"] = this.ZZXNowState;
			objXStatus["ZZStageCode"] = this.ZZStageCode;
			
			this.oWindow.WindowsStatus = objXStatus;
            this.oWindow.UID_CODE = "UID02590G";
			this.oWindow.LOGON_LANG = this.LOGON_LANG;
			this.oWindow.APP_PATH = this.APP_PATH;
			this.oWindow.Template = "";
			this.oWindow.Trans = this.ReadMode;
			this.oWindow.Render(objTextWriter);
			StringBuilder sb = new StringBuilder();
			StringWriter tw = new StringWriter(sb);
			// The code block is written to a local StringWriter, not to objTextWriter.
			this.oWindow.CodeBlock(tw);
			// ReadMode is closed after rendering; Trans has already been closed by Process's
			// finally block.
			this.ReadMode.Close();
        }
		/// <summary>
		/// Set to "RETRIEVE", "ADDNEW", "UPDATE" or "DELETE" at the start of the matching handler.
		/// </summary>
		public string ATVT_CODE
		{
			set {_ATVT_CODE = value;}
			get {return _ATVT_CODE;}
		}
		/// <summary>
		/// Exposes the status field that the handlers set and that Render passes to the toolbar.
		/// </summary>
		public string DATA_STATUS
		{
			set {_DATA_STATUS = value;}
			get {return _DATA_STATUS;}
		}
    }
}
