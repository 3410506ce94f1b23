-- rapor.db: created by App on start when its table is missing. Ayarlar's reset deletes the
-- durumRapor row of sqlite_sequence, which AUTOINCREMENT keeps.
CREATE TABLE IF NOT EXISTS durumRapor (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    numara TEXT,
    mesaj TEXT,
    gonderimZamani TEXT,
    gonderimDurumu TEXT,
    gonderimTuru TEXT
);
