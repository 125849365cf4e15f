CREATE TABLE Category (
    CategoryID INTEGER PRIMARY KEY AUTOINCREMENT,
    ParentID INTEGER NULL REFERENCES Category (CategoryID),
    CategoryName TEXT NOT NULL,
    CategoryIndex INTEGER NOT NULL
);
