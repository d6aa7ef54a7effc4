/*
 * Business logic for MMRHDTM rows keyed by MM_NO: it defaults and checks entry fields, browses and
 * looks up rows, and adds, updates and deletes them. Initialize must run first, because it hands
 * the base class's live block, read-mode transaction and logon ID to the helper objects that every
 * later method uses. Each operation first checks a document right for UID02590G. AddNew and Update
 * then run Verify, which collects errors in the entity's Exceptions list instead of throwing, and
 * stop as soon as that list is non-empty. _DataPermission is shared across calls, and it adds
 * access filters to each query. Results go back on the same entity instance, filled with the
 * stored row's audit and security values.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    public class UID02590GBB : BLogic
    {
        /// <summary>
        /// Tag passed to ZZDebug and ZZTrace, so every query string written here can be traced to
        /// this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02590GBB";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Query, result and condition fields shared by Verify, Update and Delete; each use builds
        /// a new CriteriaRetrieve and overwrites them, so no value carries over from one call to
        /// the next.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;
        /// <summary>
        /// Supplies field defaults, audit dates and users, and the emptiness checks used in Verify.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        //--------------------------------------------------------
        // Constructor
        //--------------------------------------------------------
        public UID02590GBB()
        {
              // Set in the constructor so objDefault carries the panel code before Initialize or
              // any getDefault call.
              objDefault.UID_CODE = "UID02590G";
        }

        //--------------------------------------------------------
        // Initialize()
        //--------------------------------------------------------
        public void Initialize()
        {
              // The helpers share the base class's live block and transaction, so their queries
              // run in the same read mode as this object's own Trans calls.
              objDefault.ZZLiveBlock = this.ZZLiveBlock;
              objDefault.Trans      = this.ReadMode;
              objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

              _Convert.ZZLiveBlock = this.ZZLiveBlock;
              _Convert.Trans      = this.ReadMode;

              _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
              _DataPermission.Trans = this.ReadMode;
              // Verify later repoints TABLE_NAME at WHCDTBM and PARTBLM. AddNew and Update therefore
              // reset it to MMRHDTM before they use the access codes again.
              _DataPermission.TABLE_NAME = "MMRHDTM";
              _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
              // Loads the user's access settings for MMRHDTM. AddNew calls this again after
              // Verify, just before it reads ACCESS_AUTH.
              _DataPermission.DataAccessRight();

              _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
              _DocsPermission.Trans = this.ReadMode;

              _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
              _Setting.Trans = this.ReadMode;
       }

        //--------------------------------------------------------
        // Verify
        //--------------------------------------------------------
        public UID02590GEntity Verify(UID02590GEntity _Entity)
        {
              //
              // Clear leading and trailing blanks
              //
              _Entity.MM_NO = _Entity.MM_NO.Trim();

              // Every mandatory field is checked, not just the first missing one, so the caller
              // gets one DataMiss entry per empty field in a single pass.
              if (objDefault.IsNullOrEmpty(_Entity.WH_CODE)) { _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataMiss", "")); }
              if (objDefault.IsNullOrEmpty(_Entity.ITEM_NO)) { _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", "")); }
              if (objDefault.IsNullOrEmpty(_Entity.TRANS_QTY)) { _Entity.Exceptions.Add(new LogisticException("TRANS_QTY", "DataMiss", "")); }
              if (objDefault.IsNullOrEmpty(_Entity.TRANS_UDFX6_PREFIX)) { _Entity.Exceptions.Add(new LogisticException("TRANS_UDFX6_PREFIX", "DataMiss", "")); }
              if (objDefault.IsNullOrEmpty(_Entity.TRANS_UDFX6_INIT)) { _Entity.Exceptions.Add(new LogisticException("TRANS_UDFX6_INIT", "DataMiss", "")); }
              if (objDefault.IsNullOrEmpty(_Entity.TRANS_UDFX6_FINAL)) { _Entity.Exceptions.Add(new LogisticException("TRANS_UDFX6_FINAL", "DataMiss", "")); }
              if (objDefault.IsNullOrEmpty(_Entity.TRANS_UDFX6_LEN)) { _Entity.Exceptions.Add(new LogisticException("TRANS_UDFX6_LEN", "DataMiss", "")); }

              //
              // Check data existence on parent tables.
              //
              if (!objDefault.IsNullOrEmpty(_Entity.WH_CODE))
              {
                   // The parent lookup runs only when WH_CODE is present, so an empty field yields
                   // DataMiss without also yielding DataNotFd. Top is 1 because only existence
                   // matters.
                   objRetrieveEntity = new CriteriaRetrieve(typeof(WHCDTBMEntity));
                   objRetrieveEntity.Top = 1;
                   objCondition = objRetrieveEntity.GetNewCondition();
                   objCondition.AddEqualTo("WH_CODE", _Entity.WH_CODE);
                   // With the access filter for WHCDTBM, a warehouse the user may not see gives an
                   // empty result, so it is reported as DataNotFd, like a missing one.
                   _DataPermission.TABLE_NAME = "WHCDTBM";
                   _DataPermission.AccessCondition(objCondition);
                   ZZDebug.Write(ZFILE_NAME, objRetrieveEntity.SqlString);
                   objEntityContainer = Trans.DoAsEntityContainer(objRetrieveEntity);
                   if (objEntityContainer.Count == 0)
                   {
                        _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
                   }
                   else
                   {
                        WHCDTBMEntity objWHCDTBMEntity = (WHCDTBMEntity)objEntityContainer[0];
                        if (objWHCDTBMEntity.IsPersistent)
                        {
                              // The stored value replaces the input, so the entity carries the
                              // code exactly as the parent row holds it.
                              _Entity.WH_CODE = objWHCDTBMEntity.WH_CODE;
                        }
                        else
                        {
                              // A returned row that is not persistent is treated the same as an
                              // empty result.
                              _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
                        }
                   }
              }
              if (!objDefault.IsNullOrEmpty(_Entity.ITEM_NO))
              {
                   // Same existence check as for the warehouse, against PARTBLM with its own
                   // access filter.
                   objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                   objRetrieveEntity.Top = 1;
                   objCondition = objRetrieveEntity.GetNewCondition();
                   objCondition.AddEqualTo("ITEM_NO", _Entity.ITEM_NO);
                   _DataPermission.TABLE_NAME = "PARTBLM";
                   _DataPermission.AccessCondition(objCondition);
                   ZZDebug.Write(ZFILE_NAME, objRetrieveEntity.SqlString);
                   objEntityContainer = Trans.DoAsEntityContainer(objRetrieveEntity);
                   if (objEntityContainer.Count == 0)
                   {
                        _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                   }
                   else
                   {
                        PARTBLMEntity objPARTBLMEntity = (PARTBLMEntity)objEntityContainer[0];
                        if (objPARTBLMEntity.IsPersistent)
                        {
                              _Entity.ITEM_NO = objPARTBLMEntity.ITEM_NO;
                        }
                        else
                        {
                              _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                        }
                   }
              }
              // The same instance is returned, changed in place; callers test Exceptions.Count to
              // decide whether to go on.
              return _Entity;
        }

        //--------------------------------------------------------
        // Verify (Line)
        //--------------------------------------------------------
        public List<UID02590GEntity> Verify(List<UID02590GEntity> _Entitys)
        {
              // Verifies each entity in input order and collects the results in a new list; an
              // empty input gives an empty list.
              List<UID02590GEntity> _Entities = new List<UID02590GEntity>();
              foreach (UID02590GEntity _Entity in _Entitys)
              {
                   _Entities.Add(Verify(_Entity));
              }
              return _Entities;
        }

        //--------------------------------------------------------
        // Default
        //--------------------------------------------------------
        public UID02590GEntity Default(UID02590GEntity _Entity)
        {
              // getDefault receives each field's name and current value, and its result replaces
              // the field, so any field, MM_NO included, may change here.
              _Entity.MM_NO = objDefault.getDefault("MM_NO", _Entity.MM_NO);
              _Entity.WH_CODE = objDefault.getDefault("WH_CODE", _Entity.WH_CODE);
              _Entity.ITEM_NO = objDefault.getDefault("ITEM_NO", _Entity.ITEM_NO);
              _Entity.TRANS_QTY = objDefault.getDefault("TRANS_QTY", _Entity.TRANS_QTY);
              _Entity.TRANS_UDFX6_PREFIX = objDefault.getDefault("TRANS_UDFX6_PREFIX", _Entity.TRANS_UDFX6_PREFIX);
              _Entity.TRANS_UDFX6_INIT = objDefault.getDefault("TRANS_UDFX6_INIT", _Entity.TRANS_UDFX6_INIT);
              _Entity.TRANS_UDFX6_FINAL = objDefault.getDefault("TRANS_UDFX6_FINAL", _Entity.TRANS_UDFX6_FINAL);
              _Entity.TRANS_UDFX6_LEN = objDefault.getDefault("TRANS_UDFX6_LEN", _Entity.TRANS_UDFX6_LEN);
              return _Entity; 
        }

        //--------------------------------------------------------
        // Default (Line).
        //--------------------------------------------------------
        public List<UID02590GEntity> Default(List<UID02590GEntity> _Entitys)
        {
              // Applies Default to each entity in order and returns them in a new list; an empty
              // input gives an empty list.
              List<UID02590GEntity> _Entities = new List<UID02590GEntity>();
              foreach (UID02590GEntity _Entity in _Entitys)
              {
                   _Entities.Add(Default(_Entity));
              }
              return _Entities;
        }

        //--------------------------------------------------------
        // XRetrieves
        //--------------------------------------------------------
        public UID02590GEntity XRetrieves(XEventArgs objEventArgs, UID02590GEntity _Entity)
        {
              //-------------------------------------------------
              // 使用權限檢查
              //-------------------------------------------------
              if (!_DocsPermission.AccessRight("UID02590G", ZZLOGON_ID, "ACCESS"))
              {
                   // Without the ACCESS right no query runs and the entity comes back with only
                   // this error added.
                   _Entity.Exceptions.Add(new LogisticException("UID02590G", "NotAccessRight", ""));
                   return _Entity;
              }

              //-------------------------------------------------
              // Initialize CriteriaRetrieve
              //-------------------------------------------------
              CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(MMRHDTMEntity));
              // The local objRetrieveEntity declared just above hides the field of the same name,
              // so this query is separate from the one Verify uses. objCondition is still the
              // shared field. Top limits how many rows come back.
              objRetrieveEntity.Top = objEventArgs.Top;
              objCondition = objRetrieveEntity.GetNewCondition();

              // Sets the MM_NO sort direction. LAST and PREV invert it, so with ascending order
              // LAST sorts descending and the highest MM_NO comes first.
              bool bIsOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
              switch (objEventArgs.UDEF_CODE)
              {
                    case "FIRST": objRetrieveEntity.OrderBy ("MM_NO", bIsOrderByAsc); break;
                    case "LAST": objRetrieveEntity.OrderBy("MM_NO", !bIsOrderByAsc); break;
                    // PREV_DATA, when not empty, replaces the entity's MM_NO as the anchor. For
                    // example, with ascending order, MM_NO "M005" and empty PREV_DATA, the filter
                    // is MM_NO > "M005" sorted ascending, so the first row is the next key.
                    // DATA_STATUS is set before the query, even if nothing is found.
                    case "NEXT": if (PREV_DATA == "") { if (bIsOrderByAsc) { objCondition.AddGreaterThan("MM_NO", _Entity.MM_NO); } else { objCondition.AddLessThan("MM_NO", _Entity.MM_NO); } } else { if (bIsOrderByAsc) { objCondition.AddGreaterThan("MM_NO", PREV_DATA); } else { objCondition.AddLessThan("MM_NO", PREV_DATA); } } objRetrieveEntity.OrderBy("MM_NO", bIsOrderByAsc); DATA_STATUS = "DATA"; break;
                    // With ascending order this filters MM_NO below the current key and sorts
                    // descending, so the nearest smaller key comes first.
                    case "PREV": if (bIsOrderByAsc) { objCondition.AddLessThan("MM_NO", _Entity.MM_NO); } else { objCondition.AddGreaterThan("MM_NO", _Entity.MM_NO); } objRetrieveEntity.OrderBy("MM_NO", !bIsOrderByAsc); DATA_STATUS = "DATA"; break;
                    case "CANCEL": objRetrieveEntity.OrderBy("MM_NO", bIsOrderByAsc); break;
                    case "LOOKUP": 
                         // Each key/value pair of Data becomes an express clause. With more than
                         // one pair, each clause goes into a condition obtained from
                         // objCondition.GetNewCondition(); with a single pair, the clause is added
                         // to objCondition directly.
                         foreach (KeyValuePair<string, string> objItem in objEventArgs.Data)
                         {
                              if (objEventArgs.Data.Count > 1)
                              {
                                   Condition objTempCondition = objCondition.GetNewCondition();
                                   objTempCondition.AddExpressClause(objItem.Key, objEventArgs.Data[objItem.Key]);
                              }
                              else
                              {
                                   objCondition.AddExpressClause(objItem.Key, objEventArgs.Data[objItem.Key]);
                              }
                         }
                         objRetrieveEntity.OrderBy("MM_NO", bIsOrderByAsc);
                         break;
                    // ACTIVETAB and any unlisted action filter on the exact key only when MM_NO is
                    // non-empty; with an empty key, only sorting applies.
                    case "ACTIVETAB": if (_Entity.MM_NO != "") { objCondition.AddEqualTo("MM_NO", _Entity.MM_NO); } objRetrieveEntity.OrderBy("MM_NO", bIsOrderByAsc); break;
                    default: if (_Entity.MM_NO != "") { objCondition.AddEqualTo("MM_NO", _Entity.MM_NO); } objRetrieveEntity.OrderBy("MM_NO", bIsOrderByAsc); break;
              }

              // A non-empty lnk_MMRHDTM_MM_NO request value adds an equality filter on top of
              // whatever the switch built, for every action.
              if (ZZGeneral.XRequest("lnk_MMRHDTM_MM_NO") != "") { objCondition.AddEqualTo("MM_NO", ZZGeneral.XRequest("lnk_MMRHDTM_MM_NO")); }
              _DataPermission.AccessCondition(objCondition);
              ZZTrace.Write(ZFILE_NAME, "SQLString=" + objRetrieveEntity.SqlString);
              List<EntityObject> objMMRHDTMEntitys = Trans.DoAsEntityContainer(objRetrieveEntity);

              // DATA_NUMBER records the row count, including zero, before any result handling.
              DATA_NUMBER = objMMRHDTMEntitys.Count;

              // An empty result becomes DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST
              // or LAST. CANCEL, ACTIVETAB and other actions return the entity without an error.
              if (objMMRHDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
              {
                   _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataEOF", "DataEOF"));
                   return _Entity;
              }
              else if (objMMRHDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
              {
                   _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataBOF", "DataBOF"));
                   return _Entity;
              }
              else if (objMMRHDTMEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
              {
                   _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataBlank", "DataBlank"));
                   return _Entity;
              }
              else if (objMMRHDTMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
              {
                   // An empty LOOKUP is reported only when COLUMN_REFX holds no ";". The field
                   // name is the part after the first dot: "MMRHDTM.MM_NO" gives "MM_NO". A
                   // COLUMN_REFX holding ";" returns the entity with no error.
                   if (COLUMN_REFX.IndexOf(";") < 0)
                   {
                        String _COLUMN_REFX = COLUMN_REFX;
                        if (_COLUMN_REFX.IndexOf('.') > 0) { String[] strings = _COLUMN_REFX.Split('.'); _COLUMN_REFX = strings[1]; }
                        _Entity.Exceptions.Add(new LogisticException(_COLUMN_REFX, "DataNotFd", "DataBlank"));
                        return _Entity;
                   }
              }
              else if (objMMRHDTMEntitys.Count > 0)
              {
                   ZZTrace.Write(ZFILE_NAME, "objMMRHDTMs.Count =" + objMMRHDTMEntitys.Count);
                   for (int i = 0; i < objMMRHDTMEntitys.Count; i++)
                   {
                        ZZTrace.Write(ZFILE_NAME, "cDefined_Code =" + i);
                   }
                   // Rows are copied in sort order onto the same entity, so when several come back
                   // the entity ends with the values of the last one.
                   for (int i = 0; i < objMMRHDTMEntitys.Count; i++)
                   {
                        ZZTrace.Write(ZFILE_NAME, "cDefined_Code =" + i);
                        MMRHDTMEntity objMMRHDTMEntity = (MMRHDTMEntity)objMMRHDTMEntitys[i];
                        ZZTrace.Write(ZFILE_NAME, "IsPersistent=" + objMMRHDTMEntity.IsPersistent);
                        if (objMMRHDTMEntity.IsPersistent)
                        {
                              ZZTrace.Write(ZFILE_NAME, "A");
                              _Entity.MM_NO = objMMRHDTMEntity.MM_NO;
                              _Entity.WH_CODE = objMMRHDTMEntity.WH_CODE;
                              // Dates are stored as date values and handed back as strings
                              // formatted by XConvert.
                              _Entity.UZADD_DATE = _Convert.ToDateTimeString(objMMRHDTMEntity.ZADD_DATE);
                              _Entity.UZADD_USER = objMMRHDTMEntity.ZADD_USER;
                              _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objMMRHDTMEntity.ZCHG_DATE);
                              _Entity.UZCHG_USER = objMMRHDTMEntity.ZCHG_USER;
                              _Entity.USECURITY_CODE1 = objMMRHDTMEntity.ZSECURITY_CODE1;
                              _Entity.USECURITY_CODE2 = objMMRHDTMEntity.ZSECURITY_CODE2;
                              _Entity.USECURITY_CODE3 = objMMRHDTMEntity.ZSECURITY_CODE3;
                              _Entity.USECURITY_CODE4 = objMMRHDTMEntity.ZSECURITY_CODE4;
                              _Entity.USECURITY_CODE5 = objMMRHDTMEntity.ZSECURITY_CODE5;
                              _Entity.USECURITY_CODE6 = objMMRHDTMEntity.ZSECURITY_CODE6;
                              _Entity.USECURITY_RIGHT = objMMRHDTMEntity.ZSECURITY_RIGHT;
                              DATA_STATUS = "DATA";
                        }
                        else 
                        {
                              ZZTrace.Write(ZFILE_NAME, "B");
                              // A non-persistent row throws instead of adding to Exceptions, so
                              // the caller must catch it; the action code is the exception's first
                              // argument.
                              throw new LogisticException(objEventArgs.UDEF_CODE, "XXX", "");
                        }
                        ZZTrace.Write(ZFILE_NAME, "C");
                   }
              }
              return _Entity;
        }

        //--------------------------------------------------------
        // AddNew
        //--------------------------------------------------------
        public UID02590GEntity AddNew(UID02590GEntity _Entity)
        {
              //-------------------------------------------------
              // 使用權限檢查
              //-------------------------------------------------
              if (!_DocsPermission.AccessRight("UID02590G", ZZLOGON_ID, "ADDNEW"))
              {
                   // Without the ADDNEW right, nothing is verified or saved.
                   _Entity.Exceptions.Add(new LogisticException("UID02590G", "NotAddnewRight", ""));
                   return _Entity;
              }

              // The action code is set before Verify runs.
              _Entity.ATVT_CODE = "ADDNEW";
              _Entity = Verify(_Entity);
              // Any error from Verify, missing field or unknown parent alike, stops AddNew before
              // the database is touched.
              if (_Entity.Exceptions.Count > 0) { return _Entity; }

              //-------------------------------------------------
              // Check data existence.
              //-------------------------------------------------
              MMRHDTMEntity _objMMRHDTMEntity = new MMRHDTMEntity();
              // DoRetrieveObject fills this entity by its key; if it becomes persistent, the key
              // is taken and DataExist is returned.
              _objMMRHDTMEntity.MM_NO = _Entity.MM_NO;
              Trans.DoRetrieveObject(_objMMRHDTMEntity);
              if (_objMMRHDTMEntity.IsPersistent) { _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataExist", _Entity.MM_NO)); return _Entity; }

              // Audit values come from objDefault; the change date and user are not assigned here.
              _objMMRHDTMEntity.ZADD_DATE = objDefault.ZADD_DATE;
              _objMMRHDTMEntity.ZADD_USER = objDefault.ZADD_USER;
              
              _DataPermission.TABLE_NAME = "MMRHDTM";
              _DataPermission.DataAccessRight();

              // The new row takes the six security codes and the security right from ACCESS_AUTH,
              // as just reloaded for MMRHDTM by DataAccessRight.
              _objMMRHDTMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
              _objMMRHDTMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
              _objMMRHDTMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
              _objMMRHDTMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
              _objMMRHDTMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
              _objMMRHDTMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
              _objMMRHDTMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

              // Audit and security values are echoed to the caller before the save; the change
              // fields carry whatever the new entity holds, since AddNew does not set them.
              _Entity.UZADD_DATE = _Convert.ToDateTimeString(_objMMRHDTMEntity.ZADD_DATE);
              _Entity.UZADD_USER = _objMMRHDTMEntity.ZADD_USER;
              _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_objMMRHDTMEntity.ZCHG_DATE);
              _Entity.UZCHG_USER = _objMMRHDTMEntity.ZCHG_USER;
 
              _Entity.USECURITY_CODE1 = _objMMRHDTMEntity.ZSECURITY_CODE1;
              _Entity.USECURITY_CODE2 = _objMMRHDTMEntity.ZSECURITY_CODE2;
              _Entity.USECURITY_CODE3 = _objMMRHDTMEntity.ZSECURITY_CODE3;
              _Entity.USECURITY_CODE4 = _objMMRHDTMEntity.ZSECURITY_CODE4;
              _Entity.USECURITY_CODE5 = _objMMRHDTMEntity.ZSECURITY_CODE5;
              _Entity.USECURITY_CODE6 = _objMMRHDTMEntity.ZSECURITY_CODE6;
              _Entity.USECURITY_RIGHT = _objMMRHDTMEntity.ZSECURITY_RIGHT;

              _objMMRHDTMEntity.MM_NO = _Entity.MM_NO;
              _objMMRHDTMEntity.WH_CODE = _Entity.WH_CODE;
              // Only MM_NO, WH_CODE, the audit fields and the security fields are written; ITEM_NO
              // and the TRANS values on the input are checked by Verify but not stored.
              Trans.SaveChanges(_objMMRHDTMEntity);

              return _Entity;
        }

        //--------------------------------------------------------
        // Update
        //--------------------------------------------------------
        public UID02590GEntity Update(UID02590GEntity _Entity)
        {
              //-------------------------------------------------
              // 使用權限檢查
              //-------------------------------------------------
              if (!_DocsPermission.AccessRight("UID02590G", ZZLOGON_ID, "UPDATE"))
              {
                   // Without the UPDATE right, nothing is verified or saved.
                   _Entity.Exceptions.Add(new LogisticException("UID02590G", "NotUpdateRight", ""));
                   return _Entity;
              }

              _Entity.ATVT_CODE = "UPDATE";
              // An empty key adds DataMiss, but Verify still runs so that all errors are collected
              // together before returning.
              if (_Entity.MM_NO == "") { _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataMiss", "")); }
              _Entity = Verify(_Entity);
              if (_Entity.Exceptions.Count > 0) { return _Entity; }

              //-------------------------------------------------
              // Check data existence.
              //-------------------------------------------------
              objRetrieveEntity = new CriteriaRetrieve(typeof(MMRHDTMEntity));
              objCondition = objRetrieveEntity.GetNewCondition();

              objCondition.AddEqualTo("MM_NO", _Entity.MM_NO);
              // Rows outside the user's update rights are not found. Callers see DataNotFd rather
              // than a rights error. Verify left TABLE_NAME on a parent table, so it is reset as in
              // AddNew.
              _DataPermission.TABLE_NAME = "MMRHDTM";
              _DataPermission.UpdateCondition(objCondition); 

              ZZTrace.Write(ZFILE_NAME, "SQLString=" + objRetrieveEntity.SqlString);
              // DoAsEntity yields a single entity or null; null and non-persistent both end as
              // DataNotFd.
              EntityObject objMMRHDTMEntity = Trans.DoAsEntity(objRetrieveEntity);

              //-------------------------------------------------
              // Record not found.
              //-------------------------------------------------
              if (objMMRHDTMEntity != null)
              {
                 MMRHDTMEntity _objMMRHDTMEntity = (MMRHDTMEntity)objMMRHDTMEntity;
                 if (_objMMRHDTMEntity.IsPersistent)
                 { 
                      // Only the change audit fields, MM_NO and WH_CODE are overwritten; add audit
                      // and security columns keep their stored values.
                      _objMMRHDTMEntity.ZCHG_DATE = objDefault.ZCHG_DATE; 
                      _objMMRHDTMEntity.ZCHG_USER = objDefault.ZCHG_USER; 
                      _objMMRHDTMEntity.MM_NO = _Entity.MM_NO; 
                      _objMMRHDTMEntity.WH_CODE = _Entity.WH_CODE; 

                      Trans.SaveChanges(_objMMRHDTMEntity);

                      // Values are copied back after SaveChanges, so the caller sees the new
                      // change date and user.
                      _Entity.UZADD_DATE = _Convert.ToDateTimeString(_objMMRHDTMEntity.ZADD_DATE);
                      _Entity.UZADD_USER = _objMMRHDTMEntity.ZADD_USER;
                      _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_objMMRHDTMEntity.ZCHG_DATE);
                      _Entity.UZCHG_USER = _objMMRHDTMEntity.ZCHG_USER;
 
                      _Entity.USECURITY_CODE1 = _objMMRHDTMEntity.ZSECURITY_CODE1;
                      _Entity.USECURITY_CODE2 = _objMMRHDTMEntity.ZSECURITY_CODE2;
                      _Entity.USECURITY_CODE3 = _objMMRHDTMEntity.ZSECURITY_CODE3;
                      _Entity.USECURITY_CODE4 = _objMMRHDTMEntity.ZSECURITY_CODE4;
                      _Entity.USECURITY_CODE5 = _objMMRHDTMEntity.ZSECURITY_CODE5;
                      _Entity.USECURITY_CODE6 = _objMMRHDTMEntity.ZSECURITY_CODE6;
                      _Entity.USECURITY_RIGHT = _objMMRHDTMEntity.ZSECURITY_RIGHT;
                 }
                 else
                 {
                      _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataNotFd", ""));
                 }
              }
              else
              {
                   _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataNotFd", ""));
              }

              return _Entity;
        }

        //--------------------------------------------------------
        // Delete
        //--------------------------------------------------------
        public UID02590GEntity Delete(UID02590GEntity _Entity)
        {
              //-------------------------------------------------
              // 使用權限檢查
              //-------------------------------------------------
              if (!_DocsPermission.AccessRight("UID02590G", ZZLOGON_ID, "DELETE"))
              {
                   // Without the DELETE right, no lookup or delete takes place.
                   _Entity.Exceptions.Add(new LogisticException("UID02590G", "NotDeleteRight", ""));
                   return _Entity;
              }

              _Entity.ATVT_CODE = "DELETE";
              // Delete needs only the key; Verify is not run, so empty warehouse or item fields do
              // not block it.
              if (_Entity.MM_NO == "") { _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataMiss", "")); return _Entity; }

              //-------------------------------------------------
              // Check data existence.
              //-------------------------------------------------
              objRetrieveEntity = new CriteriaRetrieve(typeof(MMRHDTMEntity));
              objCondition = objRetrieveEntity.GetNewCondition();

              objCondition.AddEqualTo("MM_NO", _Entity.MM_NO);
              // DeleteCondition limits the lookup to rows the user may delete, so any other row is
              // reported as DataNotFd.
              _DataPermission.DeleteCondition(objCondition); 

              EntityObject objMMRHDTMEntity = Trans.DoAsEntity(objRetrieveEntity);

              //-------------------------------------------------
              // Record not found.
              //-------------------------------------------------
              if (objMMRHDTMEntity != null)
              {
                   if (objMMRHDTMEntity.IsPersistent)
                   { 
                        // A successful delete leaves Exceptions empty, which is how callers tell
                        // it succeeded.
                        Trans.DoDeleteObject(objMMRHDTMEntity);
                   }
                   else
                   {
                        _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataNotFd", ""));
                        return _Entity;
                   }
              }
              else
              {
                 _Entity.Exceptions.Add(new LogisticException("MM_NO", "DataNotFd", ""));
              }
              return _Entity;
        }
    }
}
