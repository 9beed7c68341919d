-- Sidekick's local database: the empty schema GeneralBL.Setup() copies to the device.
-- Dates are stored as ticks (INTEGER), as every DAL connection writes them.
-- Remake sidekick.db from this file (repository root): rm -f 003_Core/Database/sidekick.db && sqlite3 003_Core/Database/sidekick.db < 003_Core/Database/sidekick.sql

BEGIN TRANSACTION;

CREATE TABLE User (
    Id                          INTEGER PRIMARY KEY,
    Username                    TEXT,
    Password                    TEXT,
    LastLogin                   INTEGER
);

CREATE TABLE UserLocation (
    UserId                      INTEGER,
    Longitude                   REAL,
    Latitude                    REAL,
    Moment                      INTEGER,
    LocationTypeId              INTEGER,
    Accuracy                    INTEGER
);

CREATE TABLE UserNotification (
    Id                          INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId                      INTEGER,
    NotificationTypeId          INTEGER,
    NotificationValue           TEXT,
    DateCreated                 INTEGER,
    DateLastReminded            INTEGER,
    HasBeenAcknowledged         INTEGER
);

CREATE TABLE UserPdaConfiguration (
    Id                          INTEGER PRIMARY KEY AUTOINCREMENT,
    TypeId                      INTEGER,
    UserId                      INTEGER,
    CategoryId                  INTEGER,
    Value                       TEXT
);

CREATE TABLE Timing (
    UserId                      INTEGER,
    TypeId                      INTEGER,
    StartTime                   INTEGER,
    EndTime                     INTEGER,
    Moment                      INTEGER,
    Description                 TEXT,
    Uploaded                    INTEGER
);

CREATE TABLE Client (
    Id                          INTEGER PRIMARY KEY,
    Name                        TEXT
);

CREATE TABLE AbortCode (
    Id                          INTEGER PRIMARY KEY,
    Description                 TEXT,
    ClientId                    INTEGER,
    IsDeleted                   INTEGER
);

CREATE TABLE RepairType (
    Id                          INTEGER PRIMARY KEY,
    Name                        TEXT,
    ClientId                    INTEGER
);

CREATE TABLE Project (
    Id                          INTEGER PRIMARY KEY,
    Code                        TEXT,
    ClientId                    INTEGER,
    MinimumCommentLength        INTEGER,
    PhotoWidth                  INTEGER,
    PhotoHeight                 INTEGER,
    ProjectManager              TEXT,
    ProjectManagerPhoneNumber   TEXT,
    JobStartPrompt              TEXT
);

CREATE TABLE Outlet (
    Id                          INTEGER PRIMARY KEY,
    Reference                   TEXT,
    Name                        TEXT,
    AddressOne                  TEXT,
    AddressTwo                  TEXT,
    AddressThree                TEXT,
    PostCode                    TEXT,
    Phone                       TEXT,
    ClientId                    INTEGER
);

CREATE TABLE ItlOutlet (
    OutletId                    INTEGER PRIMARY KEY,
    OutletSize                  TEXT,
    OutletType                  TEXT,
    OutletSector                TEXT,
    UnitType                    TEXT,
    InstallationDate            INTEGER,
    UnitSize                    TEXT,
    Manufacturer                TEXT,
    NumberOfShelves             INTEGER
);

CREATE TABLE Job (
    Id                          INTEGER PRIMARY KEY,
    AssignedToUserId            INTEGER,
    OutletId                    INTEGER,
    ClientJobNumber             TEXT,
    TypeId                      INTEGER,
    StatusId                    INTEGER,
    RequiredDate                INTEGER,
    ScheduledDate               INTEGER,
    Instructions                TEXT,
    EngineerComments            TEXT,
    ServiceLevelId              INTEGER,
    ProjectId                   INTEGER,
    CompletedDate               INTEGER,
    AbortCodeId                 INTEGER,
    EstimatedMinutes            INTEGER
);

-- Locally created tasks have negative ids until the server gives them one.
CREATE TABLE Task (
    Id                          INTEGER PRIMARY KEY,
    JobId                       INTEGER,
    TypeId                      INTEGER,
    Ordinal                     INTEGER,
    Instructions                TEXT,
    EngineerComments            TEXT,
    XmlFromPda                  TEXT,
    PhotoTaken                  INTEGER,
    Actioned                    INTEGER,
    Started                     INTEGER,
    Finished                    INTEGER
);

CREATE TABLE TaskFile (
    Id                          INTEGER PRIMARY KEY AUTOINCREMENT,
    TaskId                      INTEGER,
    TaskFileTypeId              INTEGER,
    TaskFileCreationTypeId      INTEGER,
    QuestionId                  INTEGER,
    EngineerComments            TEXT,
    FileName                    TEXT,
    ServerFileName              TEXT,
    LocalPath                   TEXT,
    ByteCount                   INTEGER,
    Width                       INTEGER,
    Height                      INTEGER,
    File                        BLOB,
    Uploaded                    INTEGER
);

CREATE TABLE PhotoTask (
    TaskId                      INTEGER PRIMARY KEY,
    TagRegex                    TEXT,
    TagExample                  TEXT,
    MinimumPhotoCount           INTEGER
);

CREATE TABLE PatTest (
    TaskId                      INTEGER PRIMARY KEY,
    UnitCode                    TEXT,
    PaperworkCompleted          INTEGER,
    VisualResult                INTEGER,
    EarthResult                 INTEGER,
    BreakResult                 INTEGER,
    FlashResult                 INTEGER,
    PreStepRequirement          INTEGER,
    ExpiryDate                  INTEGER,
    SocketNoAccessIssue         INTEGER,
    SocketFailedIssue           INTEGER,
    PowerNoAccessIssue          INTEGER,
    CantRemoveHeaderIssue       INTEGER,
    OtherCommentIssue           INTEGER
);

CREATE TABLE StockCategory (
    Id                          INTEGER PRIMARY KEY,
    Name                        TEXT,
    ClientId                    INTEGER
);

CREATE TABLE Stock (
    Id                          INTEGER PRIMARY KEY,
    Code                        TEXT,
    Description                 TEXT,
    StockCategoryId             INTEGER,
    IsKit                       INTEGER,
    ClientId                    INTEGER
);

CREATE TABLE StockKitPart (
    KitStockId                  INTEGER NOT NULL,
    PartStockId                 INTEGER NOT NULL,
    Quantity                    INTEGER,
    PRIMARY KEY (KitStockId, PartStockId)
);

CREATE TABLE StockHolding (
    UserId                      INTEGER NOT NULL,
    StockId                     INTEGER NOT NULL,
    Usable                      INTEGER,
    Uplift                      INTEGER,
    Return                      INTEGER,
    Storage                     INTEGER,
    Transfer                    INTEGER,
    PRIMARY KEY (UserId, StockId)
);

CREATE TABLE TaskStock (
    TaskId                      INTEGER NOT NULL,
    StockId                     INTEGER NOT NULL,
    QuantityRequested           INTEGER,
    QuantityInstalled           INTEGER,
    CreatedLocally              INTEGER,
    PRIMARY KEY (TaskId, StockId)
);

CREATE TABLE PublishedQuestionnaire (
    Id                          INTEGER NOT NULL,
    Version                     INTEGER NOT NULL,
    Name                        TEXT,
    PRIMARY KEY (Id, Version)
);

CREATE TABLE PublishedQuestion (
    QuestionId                  INTEGER NOT NULL,
    Version                     INTEGER NOT NULL,
    QuestionnaireId             INTEGER,
    Text                        TEXT,
    StoreAreaId                 INTEGER,
    Ordinal                     INTEGER,
    AnswerTypeId                INTEGER,
    DropDownTypeId              INTEGER,
    SkipId                      INTEGER,
    SkipCondition               INTEGER,
    MinValue                    NUMERIC,
    MaxValue                    NUMERIC,
    PRIMARY KEY (QuestionId, Version)
);

CREATE TABLE StoreArea (
    Id                          INTEGER PRIMARY KEY,
    Description                 TEXT
);

CREATE TABLE DropDownType (
    Id                          INTEGER PRIMARY KEY,
    Description                 TEXT
);

CREATE TABLE DropDownAnswer (
    Id                          INTEGER PRIMARY KEY,
    DropDownTypeId              INTEGER,
    Text                        TEXT,
    ParentId                    INTEGER,
    Category                    TEXT
);

-- One questionnaire instance per task.
CREATE TABLE TaskQuestionnaire (
    TaskId                      INTEGER PRIMARY KEY,
    InstanceId                  INTEGER,
    QuestionnaireId             INTEGER,
    Version                     INTEGER,
    LastAnsweredQuestionId      INTEGER
);

CREATE TABLE QuestionPrePopulation (
    InstanceId                  INTEGER NOT NULL,
    QuestionId                  INTEGER NOT NULL,
    Answer                      TEXT,
    PRIMARY KEY (InstanceId, QuestionId)
);

CREATE TABLE Answer (
    TaskId                      INTEGER NOT NULL,
    InstanceId                  INTEGER NOT NULL,
    QuestionId                  INTEGER NOT NULL,
    Value                       TEXT,
    Skipped                     INTEGER,
    Score                       INTEGER,
    Contribution                INTEGER,
    PRIMARY KEY (TaskId, InstanceId, QuestionId)
);

CREATE TABLE AnswerDropDownAnswer (
    TaskId                      INTEGER NOT NULL,
    InstanceId                  INTEGER NOT NULL,
    QuestionId                  INTEGER NOT NULL,
    DropDownAnswerId            INTEGER NOT NULL,
    PRIMARY KEY (TaskId, InstanceId, QuestionId, DropDownAnswerId)
);

-- The tasks of a job, with the number of photos taken for each and, for a questionnaire task,
-- the name of its questionnaire.
CREATE VIEW vwTaskList AS
SELECT  t.Id                AS TaskId,
        t.JobId             AS JobId,
        t.TypeId            AS TypeId,
        t.Instructions      AS Instructions,
        t.PhotoTaken        AS PhotoTaken,
        t.Ordinal           AS Ordinal,
        t.Actioned          AS Actioned,
        t.Started           AS Started,
        t.Finished          AS Finished,
        t.EngineerComments  AS EngineerComments,
        pq.Name             AS AdditionalInformation,
        (SELECT COUNT(*)
         FROM   TaskFile tf
         WHERE  tf.TaskId = t.Id
         AND    tf.TaskFileTypeId = 1) AS PhotoCount
FROM Task t
LEFT JOIN TaskQuestionnaire tq ON tq.TaskId = t.Id
LEFT JOIN PublishedQuestionnaire pq ON pq.Id = tq.QuestionnaireId AND pq.Version = tq.Version;

-- The jobs with their outlet, project and client, and whether they hold instructions or a PAT test task.
CREATE VIEW vwJobList AS
SELECT  j.Id                AS JobId,
        j.AssignedToUserId  AS AssignedToUserId,
        j.RequiredDate      AS RequiredDate,
        j.ScheduledDate     AS ScheduledDate,
        j.TypeId            AS JobTypeId,
        j.StatusId          AS JobStatusId,
        j.ServiceLevelId    AS JobServiceLevelId,
        j.OutletId          AS OutletId,
        o.Name              AS OutletName,
        o.PostCode          AS OutletPostcode,
        j.ProjectId         AS ProjectId,
        p.Code              AS ProjectCode,
        o.ClientId          AS ClientId,
        c.Name              AS ClientName,
        CASE WHEN IFNULL(j.Instructions, '') <> '' THEN 1 ELSE 0 END AS HasInstructions,
        EXISTS (SELECT 'x'
                FROM   Task t
                WHERE  t.JobId = j.Id
                AND    t.TypeId = 2) AS HasPatTest
FROM Job j
INNER JOIN Outlet o ON j.OutletId = o.Id
LEFT JOIN Project p ON j.ProjectId = p.Id
LEFT JOIN Client c ON o.ClientId = c.Id;

-- Each stock item with an engineer's holding of it (EngineerUserId is NULL where nobody holds it) and the
-- quantity requested by that engineer's tasks not yet finished.
CREATE VIEW vwStockList AS
SELECT  s.ClientId              AS ClientId,
        c.Name                  AS Client,
        s.Id                    AS StockId,
        s.Code                  AS StockCode,
        s.Description           AS StockDescription,
        s.IsKit                 AS IsKit,
        sh.UserId               AS EngineerUserId,
        IFNULL(sh.Usable, 0)    AS Usable,
        IFNULL(sh.Uplift, 0)    AS Uplift,
        IFNULL(sh.Return, 0)    AS Return,
        IFNULL(sh.Storage, 0)   AS Storage,
        IFNULL(sh.Transfer, 0)  AS Transfer,
        (SELECT IFNULL(SUM(ts.QuantityRequested), 0)
         FROM   TaskStock ts
         INNER JOIN Task t ON ts.TaskId = t.Id
         INNER JOIN Job j ON t.JobId = j.Id
         WHERE  ts.StockId = s.Id
         AND    t.Finished IS NULL
         AND    (sh.UserId IS NULL OR j.AssignedToUserId = sh.UserId)) AS Required
FROM Stock s
LEFT JOIN Client c ON s.ClientId = c.Id
LEFT JOIN StockHolding sh ON sh.StockId = s.Id;

-- The questions of each task's questionnaire with their answers and status, and the ordinal of the
-- task's last answered question.
CREATE VIEW vwQuestionList AS
SELECT  pq.QuestionId       AS QuestionId,
        pq.Version          AS Version,
        pq.QuestionnaireId  AS QuestionnaireId,
        pq.Text             AS Question,
        pq.StoreAreaId      AS StoreAreaId,
        pq.Ordinal          AS Ordinal,
        pq.AnswerTypeId     AS AnswerTypeId,
        pq.DropDownTypeId   AS DropDownTypeId,
        pq.SkipId           AS SkipId,
        pq.SkipCondition    AS SkipCondition,
        a.Value             AS Answer,
        a.Skipped           AS Skipped,
        a.Score             AS Score,
        a.Contribution      AS Contribution,
        CASE WHEN a.Skipped = 1 THEN 'Skipped'
             WHEN IFNULL(a.Value, '') <> '' THEN 'Answered'
             ELSE 'Not Answered' END AS Status,
        tq.TaskId                   AS TaskId,
        tq.LastAnsweredQuestionId   AS LastAnsweredQuestionId,
        lq.Ordinal                  AS LastAnsweredQuestionOrdinal
FROM TaskQuestionnaire tq
INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
LEFT JOIN Answer a ON a.TaskId = tq.TaskId AND a.InstanceId = tq.InstanceId AND a.QuestionId = pq.QuestionId
LEFT JOIN PublishedQuestion lq ON lq.QuestionId = tq.LastAnsweredQuestionId AND lq.Version = tq.Version;

COMMIT;
