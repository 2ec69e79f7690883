-- EvreTix database (SQLite); start.sh makes App_Data/EvreTix.db from it
CREATE TABLE ZL_User (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName TEXT NOT NULL UNIQUE,
    UserPwd TEXT NOT NULL,
    Email TEXT NOT NULL DEFAULT '',
    PayPassWord TEXT NOT NULL DEFAULT '',
    GroupID INTEGER NOT NULL DEFAULT 1,
    UserExp INTEGER NOT NULL DEFAULT 0,
    Purse REAL NOT NULL DEFAULT 0,
    UserPoint REAL NOT NULL DEFAULT 0,
    SilverCoin REAL NOT NULL DEFAULT 0,
    Status INTEGER NOT NULL DEFAULT 0,
    State INTEGER NOT NULL DEFAULT 0,
    CerificateLogo TEXT NOT NULL DEFAULT '',
    seturl TEXT NOT NULL DEFAULT '',
    TrueName TEXT NOT NULL DEFAULT ''
);
CREATE TABLE ZL_PointHis (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INTEGER NOT NULL,
    Operator INTEGER NOT NULL,
    UserPoint REAL NOT NULL,
    OperatorIP TEXT,
    Detail TEXT
);
CREATE TABLE ZL_UserExpHis (
    ExpHisID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INTEGER NOT NULL,
    Operator INTEGER NOT NULL,
    score INTEGER NOT NULL,
    OperatorIP TEXT,
    detail TEXT,
    HisTime DATETIME NOT NULL
);
CREATE TABLE ZL_UserExpDomP (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserID INTEGER NOT NULL,
    Operator INTEGER NOT NULL,
    Score REAL NOT NULL,
    Detail TEXT,
    OperatorIP TEXT,
    HisTime DATETIME NOT NULL
);
-- RegSelect 1: the free group that members start in; 0: a group that members upgrade into
CREATE TABLE ZL_Group (
    GroupID INTEGER PRIMARY KEY AUTOINCREMENT,
    GroupName TEXT NOT NULL,
    RegSelect INTEGER NOT NULL DEFAULT 0,
    UpGradeMoney REAL NOT NULL DEFAULT 0,
    RebateRate REAL NOT NULL DEFAULT 0
);
INSERT INTO ZL_Group(GroupID, GroupName, RegSelect) VALUES(1, '注册会员', 1);
