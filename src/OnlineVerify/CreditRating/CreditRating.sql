CREATE TABLE CreditRatingSetup (
    CreditRatingSetupKey INTEGER PRIMARY KEY,
    LookBackDate INTEGER NOT NULL,
    LatePayments INTEGER NOT NULL
);

CREATE TABLE CreditRatingLevel (
    CreditRatingLevelKey INTEGER PRIMARY KEY,
    Rating TEXT NOT NULL,
    MinimumPoints INTEGER NOT NULL
);
