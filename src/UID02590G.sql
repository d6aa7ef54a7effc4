-- The screen's tables, and its captions (language EN).
CREATE TABLE MMRHDTM (MM_NO TEXT PRIMARY KEY, WH_CODE TEXT NOT NULL, ZADD_DATE TEXT, ZADD_USER TEXT DEFAULT '', ZCHG_DATE TEXT, ZCHG_USER TEXT DEFAULT '',
  ZSECURITY_CODE1 TEXT DEFAULT '', ZSECURITY_CODE2 TEXT DEFAULT '', ZSECURITY_CODE3 TEXT DEFAULT '', ZSECURITY_CODE4 TEXT DEFAULT '',
  ZSECURITY_CODE5 TEXT DEFAULT '', ZSECURITY_CODE6 TEXT DEFAULT '', ZSECURITY_RIGHT INTEGER DEFAULT 0);
CREATE TABLE WHCDTBM (WH_CODE TEXT PRIMARY KEY COLLATE NOCASE);
CREATE TABLE PARTBLM (ITEM_NO TEXT PRIMARY KEY COLLATE NOCASE);
INSERT INTO ZZCAPTION (UID_CODE, LABEL_ID, LOGON_LANG, CAPTION) VALUES
  ('UID02590G', 'lbl_MM_NO', 'EN', 'Document No.'),
  ('UID02590G', 'lbl_WH_CODE', 'EN', 'Warehouse'),
  ('UID02590G', 'lbl_ITEM_NO', 'EN', 'Item No.'),
  ('UID02590G', 'lbl_TRANS_QTY', 'EN', 'Quantity'),
  ('UID02590G', 'lbl_TRANS_UDFX6_PREFIX', 'EN', 'Label Prefix'),
  ('UID02590G', 'lbl_TRANS_UDFX6_INIT', 'EN', 'First Label No.'),
  ('UID02590G', 'lbl_TRANS_UDFX6_FINAL', 'EN', 'Last Label No.'),
  ('UID02590G', 'lbl_TRANS_UDFX6_LEN', 'EN', 'Label No. Length'),
  ('UID02590G', 'lbl_UXDIR_CODE', 'EN', 'Folder'),
  ('UID02590G', 'lbl_XUID_CODE', 'EN', 'Screen'),
  ('UID02590G', 'lbl_ZZLOOKUP_ANY_COLUMN', 'EN', 'Any column'),
  ('UID02590G', 'lbl_Sessiontimeout', 'EN', 'Your session has timed out. Please log on again.'),
  ('UID02590G', 'lbl_InValidLogin', 'EN', 'This request is not valid for your logon.'),
  ('UID02590G', 'lbl_AccessRight', 'EN', 'You have no right to open this screen.'),
  ('UID02590G', 'lbl_LicenseNotAllow', 'EN', 'Your licence does not allow this screen.'),
  ('UID02590G', 'lbl_InvalidLicense', 'EN', 'The licence is not valid.');
