-- ayar.db: created by App on start when its tables are missing.

-- SMS waits in milliseconds; LoginView reads the first row into SmsAyar.SmsSureAyar1-4.
CREATE TABLE IF NOT EXISTS smsayar (
    sure1 INTEGER NOT NULL,
    sure2 INTEGER NOT NULL,
    sure3 INTEGER NOT NULL,
    sure4 INTEGER NOT NULL
);
INSERT INTO smsayar (sure1, sure2, sure3, sure4)
SELECT 3000, 2000, 2000, 3000 WHERE NOT EXISTS (SELECT 1 FROM smsayar);

-- General settings, one row with id 1; the flags are "1" or "0".
CREATE TABLE IF NOT EXISTS genelayar (
    id INTEGER PRIMARY KEY,
    gelenveri TEXT NOT NULL,
    ayrac TEXT NOT NULL,
    MaskedTCKN TEXT NOT NULL,
    MaskedName TEXT NOT NULL,
    RemindMe TEXT NOT NULL,
    rastgele TEXT NOT NULL
);
INSERT OR IGNORE INTO genelayar (id, gelenveri, ayrac, MaskedTCKN, MaskedName, RemindMe, rastgele)
VALUES (1, 'csv', ';', '0', '0', '0', '0');

CREATE TABLE IF NOT EXISTS TemplateCategories (
    CategoryId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT NOT NULL,
    Description TEXT,
    CreatedDate TEXT NOT NULL
);

CREATE TABLE IF NOT EXISTS MessageTemplates (
    TemplateId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT NOT NULL,
    Content TEXT NOT NULL,
    CategoryId INTEGER NOT NULL REFERENCES TemplateCategories (CategoryId),
    HasMedia INTEGER NOT NULL DEFAULT 0,
    MediaPath TEXT,
    CreatedDate TEXT NOT NULL,
    UpdatedDate TEXT,
    IsFavorite INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS TemplateTags (
    TagId INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT NOT NULL UNIQUE
);

CREATE TABLE IF NOT EXISTS TemplateTagMappings (
    TemplateId INTEGER NOT NULL REFERENCES MessageTemplates (TemplateId),
    TagId INTEGER NOT NULL REFERENCES TemplateTags (TagId),
    PRIMARY KEY (TemplateId, TagId)
);
