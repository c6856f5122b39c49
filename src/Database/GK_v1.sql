-- The GK_v1 database: its tables and the stored procedures that the library calls, in the form
-- that the SQL Server stand-in (stubs/SqlServer) runs: batches split by GO; a procedure body is
-- SQLite statements split by ';', where EACH SELECT sends every row as a result set of its own,
-- SELECT @p = expr sets the output parameter @p, and RETURN expr sets the return status.
-- A chain (Sanad) is written in Path as its narrators' IDs joined by commas, from the companion
-- (sa7aby) down: the form in which the callers pass a sub-chain.
CREATE TABLE Category (ID INT PRIMARY KEY, Name NVARCHAR);
CREATE TABLE Mosanef (ID INT PRIMARY KEY, Name NVARCHAR, DeathDate INT);
CREATE TABLE Book (ID SMALLINT PRIMARY KEY, Name NVARCHAR, MosanefID INT, CategoryID INT, IsPrinted BIT);
CREATE TABLE Balad (ID INT PRIMARY KEY, Name NVARCHAR);
CREATE TABLE Tabka (ID INT PRIMARY KEY, Name NVARCHAR);
CREATE TABLE Rawy (ID INT PRIMARY KEY, Name NVARCHAR, Shohra NVARCHAR, RawyKonya NVARCHAR, RawyLakab NVARCHAR,
    IsMale BIT, Badeel NVARCHAR, RawyBaladEkama NVARCHAR, RawyBaladWafa NVARCHAR, RawySan3a NVARCHAR, RawyWasf NVARCHAR,
    RawyMazhab NVARCHAR, RawyNasab NVARCHAR, Rotba INT, RawyWasfRotba NVARCHAR, Tabka NVARCHAR, Ekhtelat NVARCHAR,
    Tadleese NVARCHAR, DateOfBirth INT, DateOfDeath INT, Age INT, RawyMawaaly NVARCHAR, RawyKaraba NVARCHAR,
    Bokhary BIT, Moslem BIT, NewID INT, Marweyaat INT, Sohba BIT);
CREATE TABLE Targama (ID INT PRIMARY KEY, RawyID INT, BookID SMALLINT, Targama NVARCHAR);
CREATE TABLE Aqwal3olmaa (ID INT PRIMARY KEY, RawyID INT, AlimName NVARCHAR, Qawl NVARCHAR);
CREATE TABLE Cluster (ID INT PRIMARY KEY, Taraf NVARCHAR);
CREATE TABLE Hadith (ID INT PRIMARY KEY, BookID SMALLINT, ClusterID INT, Ehala NVARCHAR, HadithText NVARCHAR);
CREATE TABLE Hokm (ID INT PRIMARY KEY, HokmText NVARCHAR);
CREATE TABLE Sanad (ID INT PRIMARY KEY, HadithID INT, HokmType INT, Path NVARCHAR);
-- Each narrator of each chain, with his rank in it (1: the companion).
CREATE VIEW SanadRawy AS
WITH RECURSIVE Part (SanadID, Rank, RawyID, Rest) AS (
    SELECT ID, 0, NULL, Path || ',' FROM Sanad
    UNION ALL
    SELECT SanadID, Rank + 1, CAST(substr(Rest, 1, instr(Rest, ',') - 1) AS INT), substr(Rest, instr(Rest, ',') + 1) FROM Part WHERE Rest <> '')
SELECT SanadID, Rank, RawyID FROM Part WHERE Rank > 0;
-- The same, with the chain's ruling, its hadith and the chain's companion.
CREATE VIEW SanadRawyHadith AS
SELECT sr.RawyID, sr.Rank, s.ID AS SanadID, s.HokmType, h.ID AS HadithID, h.BookID, h.ClusterID, CAST(s.Path AS INT) AS Sa7abyID
FROM SanadRawy sr JOIN Sanad s ON s.ID = sr.SanadID JOIN Hadith h ON h.ID = s.HadithID;
GO
CREATE PROCEDURE GetAllCategories AS
SELECT ID, Name FROM Category ORDER BY ID
GO
CREATE PROCEDURE Marage3Details AS
SELECT b.ID AS BookID, b.Name AS BookName, m.Name AS AuthorName, m.DeathDate, b.IsPrinted, c.Name AS CategoryName
FROM Book b JOIN Mosanef m ON m.ID = b.MosanefID LEFT JOIN Category c ON c.ID = b.CategoryID ORDER BY b.ID
GO
CREATE PROCEDURE MosanefDetails AS
SELECT m.ID AS MosanefID, m.Name AS MosanefName, m.DeathDate, b.ID AS BookID, b.Name AS BookName
FROM Mosanef m JOIN Book b ON b.MosanefID = m.ID ORDER BY m.ID, b.ID
GO
CREATE PROCEDURE RawyDetailsByID @RawyID INT AS
SELECT * FROM Rawy WHERE ID = @RawyID
GO
CREATE PROCEDURE RawyDetailsByNewID @RawyNewID INT AS
SELECT * FROM Rawy WHERE NewID = @RawyNewID
GO
CREATE PROCEDURE RawysByCommonName @RawyName NVARCHAR(200) AS
EACH SELECT * FROM Rawy WHERE Name LIKE @RawyName OR Shohra LIKE @RawyName ORDER BY ID
GO
CREATE PROCEDURE RawysByCommonDetails @RawyAge INT = NULL, @RawyBaladEkama NVARCHAR(100) = NULL,
    @RawyBaladWafa NVARCHAR(100) = NULL, @RawyDeathYear INT = NULL, @RawyKaraba NVARCHAR(100) = NULL,
    @RawyKonya NVARCHAR(100) = NULL, @RawyLakab NVARCHAR(100) = NULL, @RawyMawaaly NVARCHAR(100) = NULL,
    @RawyMazhab NVARCHAR(100) = NULL, @RawyName NVARCHAR(200) = NULL, @RawyNasab NVARCHAR(100) = NULL,
    @RawySan3a NVARCHAR(100) = NULL, @RawyShohra NVARCHAR(200) = NULL, @RawyTabaka NVARCHAR(100) = NULL,
    @RawyWasf NVARCHAR(100) = NULL, @RawyWasfRotba NVARCHAR(100) = NULL AS
-- a criterion left NULL is not given; the names are searched for within the narrators' names
EACH SELECT * FROM Rawy WHERE (@RawyAge IS NULL OR Age = @RawyAge)
    AND (@RawyBaladEkama IS NULL OR RawyBaladEkama = @RawyBaladEkama) AND (@RawyBaladWafa IS NULL OR RawyBaladWafa = @RawyBaladWafa)
    AND (@RawyDeathYear IS NULL OR DateOfDeath = @RawyDeathYear) AND (@RawyKaraba IS NULL OR RawyKaraba = @RawyKaraba)
    AND (@RawyKonya IS NULL OR RawyKonya = @RawyKonya) AND (@RawyLakab IS NULL OR RawyLakab = @RawyLakab)
    AND (@RawyMawaaly IS NULL OR RawyMawaaly = @RawyMawaaly) AND (@RawyMazhab IS NULL OR RawyMazhab = @RawyMazhab)
    AND (@RawyName IS NULL OR Name LIKE '%' || @RawyName || '%') AND (@RawyNasab IS NULL OR RawyNasab = @RawyNasab)
    AND (@RawySan3a IS NULL OR RawySan3a = @RawySan3a) AND (@RawyShohra IS NULL OR Shohra LIKE '%' || @RawyShohra || '%')
    AND (@RawyTabaka IS NULL OR Tabka = @RawyTabaka) AND (@RawyWasf IS NULL OR RawyWasf = @RawyWasf)
    AND (@RawyWasfRotba IS NULL OR RawyWasfRotba = @RawyWasfRotba) ORDER BY ID
GO
CREATE PROCEDURE SubsanadShyookhOrTalameez @SubSanad NVARCHAR(400), @Mode INT AS
-- @Mode 1: the narrator just above the sub-chain in each chain that holds it; 2: the one just below
EACH SELECT r.* FROM Sanad s
    JOIN SanadRawy f ON f.SanadID = s.ID AND f.RawyID = CAST(@SubSanad AS INT)
    JOIN SanadRawy n ON n.SanadID = s.ID AND n.Rank = f.Rank + CASE @Mode WHEN 1 THEN -1 ELSE length(@SubSanad) - length(replace(@SubSanad, ',', '')) + 1 END
    JOIN Rawy r ON r.ID = n.RawyID
WHERE instr(',' || s.Path || ',', ',' || @SubSanad || ',') > 0 ORDER BY s.ID
GO
CREATE PROCEDURE RawyShyookh @RawyID INT AS
SELECT DISTINCT r.ID, r.Name, r.Shohra, r.RawyKonya AS Konya, r.RawyNasab AS Nasab, r.RawyLakab AS Lakab, r.NewID, r.Rotba, r.Marweyaat
FROM SanadRawy me JOIN SanadRawy t ON t.SanadID = me.SanadID AND t.Rank = me.Rank - 1 JOIN Rawy r ON r.ID = t.RawyID
WHERE me.RawyID = @RawyID ORDER BY r.ID
GO
CREATE PROCEDURE RawyTalameez @RawyID INT AS
SELECT DISTINCT r.ID, r.Name, r.Shohra, r.RawyKonya AS Konya, r.RawyNasab AS Nasab, r.RawyLakab AS Lakab, r.NewID, r.Rotba, r.Marweyaat
FROM SanadRawy me JOIN SanadRawy t ON t.SanadID = me.SanadID AND t.Rank = me.Rank + 1 JOIN Rawy r ON r.ID = t.RawyID
WHERE me.RawyID = @RawyID ORDER BY r.ID
GO
CREATE PROCEDURE RawyUniqueClusters @RawyID INT AS
SELECT c.ID AS ClusterID, c.Taraf, COUNT(DISTINCT x.HadithID) AS [count]
FROM SanadRawyHadith x JOIN Cluster c ON c.ID = x.ClusterID WHERE x.RawyID = @RawyID GROUP BY c.ID ORDER BY c.ID
GO
CREATE PROCEDURE AhadithSa7abaCountByRawyID @RawyID INT, @Output NVARCHAR(4000) OUTPUT AS
-- how many hadiths the narrator's chains carry, and from how many companions
SELECT @Output = CONCAT(COUNT(DISTINCT HadithID), ',', COUNT(DISTINCT Sa7abyID)) FROM SanadRawyHadith WHERE RawyID = @RawyID
GO
CREATE PROCEDURE HokmCountsByRawyid @RawyID INT AS
SELECT (SELECT COUNT(DISTINCT x.SanadID) FROM SanadRawyHadith x WHERE x.RawyID = @RawyID AND x.HokmType = h.ID) AS HokmCount, h.ID AS HokmType, h.HokmText
FROM Hokm h ORDER BY h.ID
GO
CREATE PROCEDURE StatisticsAtraf @Rawyid INT, @Sa7abaCount INT AS
-- the clusters that the narrator's chains reach through @Sa7abaCount companions or more
SELECT c.Taraf, COUNT(DISTINCT x.HadithID) AS mok, COUNT(DISTINCT x.Sa7abyID) AS sa7abacount, c.ID AS clusterid
FROM SanadRawyHadith x JOIN Cluster c ON c.ID = x.ClusterID WHERE x.RawyID = @Rawyid
GROUP BY c.ID HAVING COUNT(DISTINCT x.Sa7abyID) >= @Sa7abaCount ORDER BY c.ID
GO
CREATE PROCEDURE StatisticsHokm @RawyID INT, @HokmType INT AS
SELECT c.Taraf, COUNT(DISTINCT x.HadithID) AS mok, c.ID AS ClusterId
FROM SanadRawyHadith x JOIN Cluster c ON c.ID = x.ClusterID WHERE x.RawyID = @RawyID AND x.HokmType = @HokmType
GROUP BY c.ID ORDER BY c.ID
GO
CREATE PROCEDURE RawyTargama @RawyID INT AS
SELECT t.ID, t.Targama, b.Name AS BookName FROM Targama t LEFT JOIN Book b ON b.ID = t.BookID WHERE t.RawyID = @RawyID ORDER BY t.ID
GO
CREATE PROCEDURE Aqwal3olmaaByRawyid @RawyID INT AS
SELECT ID, AlimName, Qawl FROM Aqwal3olmaa WHERE RawyID = @RawyID ORDER BY ID
GO
CREATE PROCEDURE RawyNameByID @RawyID INT, @RawyName NVARCHAR(500) OUTPUT AS
SELECT @RawyName = Name FROM Rawy WHERE ID = @RawyID
GO
CREATE PROCEDURE RawyNameQuery @RowahIDs NVARCHAR(4000) AS
SELECT Name, ID FROM Rawy WHERE instr(',' || @RowahIDs || ',', ',' || ID || ',') > 0 ORDER BY ID
GO
CREATE PROCEDURE DistinctTabka AS
SELECT DISTINCT t.ID, t.Name FROM Tabka t JOIN Rawy r ON r.Tabka = t.Name ORDER BY t.ID
GO
CREATE PROCEDURE DistinctBaladEkama AS
SELECT DISTINCT b.ID, b.Name FROM Balad b JOIN Rawy r ON r.RawyBaladEkama = b.Name ORDER BY b.ID
GO
CREATE PROCEDURE DistinctBaladWafaa AS
SELECT DISTINCT b.ID, b.Name FROM Balad b JOIN Rawy r ON r.RawyBaladWafa = b.Name ORDER BY b.ID
GO
CREATE PROCEDURE DistinctWasfRotba AS
SELECT Rotba, MIN(RawyWasfRotba) FROM Rawy WHERE Rotba IS NOT NULL GROUP BY Rotba ORDER BY Rotba
GO
CREATE PROCEDURE Pro_Nasab @ElNasab NVARCHAR(100) AS
RETURN (SELECT COUNT(*) FROM Rawy WHERE RawyNasab = @ElNasab)
GO
CREATE PROCEDURE Pro_San3aa @San3aa NVARCHAR(100) AS
RETURN (SELECT COUNT(*) FROM Rawy WHERE RawySan3a = @San3aa)
GO
CREATE PROCEDURE Pro_Lakab @Lakab NVARCHAR(100) AS
RETURN (SELECT COUNT(*) FROM Rawy WHERE RawyLakab = @Lakab)
GO
CREATE PROCEDURE Pro_Konya @Konya NVARCHAR(100) AS
RETURN (SELECT COUNT(*) FROM Rawy WHERE RawyKonya = @Konya)
GO
CREATE PROCEDURE Pro_RawyName @RawyName NVARCHAR(100), @ReturnValue NVARCHAR(100) OUTPUT AS
-- the name of the first narrator whose name is the word or begins with it
SELECT @ReturnValue = Name FROM Rawy WHERE Name = @RawyName OR Name LIKE @RawyName || ' %' ORDER BY ID
GO
CREATE PROCEDURE SanadAtraf @SanadPart NVARCHAR(400) AS
SELECT c.Taraf, c.ID AS ClusterID, COUNT(DISTINCT h.ID) AS Count
FROM Sanad s JOIN Hadith h ON h.ID = s.HadithID JOIN Cluster c ON c.ID = h.ClusterID
WHERE instr(',' || s.Path || ',', ',' || @SanadPart || ',') > 0 GROUP BY c.ID ORDER BY c.ID
GO
CREATE PROCEDURE SanadMokararat @SanadPart NVARCHAR(400), @ClusterID NVARCHAR(20) AS
SELECT c.Taraf, c.ID AS ClusterID, b.ID AS BookID, b.Name AS BookName, m.DeathDate, b.IsPrinted, h.Ehala,
    m.Name AS AuthorName, CAST(s.Path AS INT) AS Sa7abyID, h.ID AS HadithID
FROM Hadith h JOIN Cluster c ON c.ID = h.ClusterID JOIN Book b ON b.ID = h.BookID JOIN Mosanef m ON m.ID = b.MosanefID
    JOIN Sanad s ON s.ID = (SELECT MIN(x.ID) FROM Sanad x WHERE x.HadithID = h.ID AND instr(',' || x.Path || ',', ',' || @SanadPart || ',') > 0)
WHERE h.ClusterID = CAST(@ClusterID AS INT) ORDER BY h.ID
GO
CREATE PROCEDURE SanadListForStatistics @ClusterID INT, @RawyID INT, @BookID INT, @HokmType INT, @AsaneedMode INT AS
-- 0 in @ClusterID, @BookID, @HokmType or @RawyID means any; @AsaneedMode 0: the chains that hold
-- narrator @RawyID, 1: the chains whose companion is @RawyID. Each chain's narrators, ranked.
SELECT y.SanadID, y.RawyID, y.Rank, r.Rotba, r.Shohra
FROM (SELECT DISTINCT SanadID FROM SanadRawyHadith WHERE @ClusterID IN (0, ClusterID) AND @BookID IN (0, BookID) AND @HokmType IN (0, HokmType)
    AND @RawyID IN (0, CASE @AsaneedMode WHEN 1 THEN Sa7abyID ELSE RawyID END)) x
JOIN SanadRawy y ON y.SanadID = x.SanadID JOIN Rawy r ON r.ID = y.RawyID ORDER BY y.SanadID, y.Rank
GO
CREATE PROCEDURE SanadAtrafForStatistics @BookId INT, @RawyId INT, @ClusterId INT, @SanadMode INT, @HokmType INT AS
-- the hadiths, with their companion and how many of their chains are counted; the parameters
-- as in SanadListForStatistics, @SanadMode as its @AsaneedMode
SELECT c.Taraf, h.ID AS HadithID, h.BookID, b.Name AS BookName, m.Name AS Author, h.ClusterID, COUNT(DISTINCT x.SanadID) AS SanadCount, x.Sa7abyID
FROM SanadRawyHadith x JOIN Hadith h ON h.ID = x.HadithID JOIN Cluster c ON c.ID = h.ClusterID JOIN Book b ON b.ID = h.BookID JOIN Mosanef m ON m.ID = b.MosanefID
WHERE @ClusterId IN (0, x.ClusterID) AND @BookId IN (0, x.BookID) AND @HokmType IN (0, x.HokmType)
    AND @RawyId IN (0, CASE @SanadMode WHEN 1 THEN x.Sa7abyID ELSE x.RawyID END)
GROUP BY h.ID, x.Sa7abyID ORDER BY h.ID
GO
CREATE PROCEDURE StatisticsALLDigits @BookID VARCHAR(10), @Sa7abyID VARCHAR(10), @ClusterID VARCHAR(10), @Result VARCHAR(75) OUTPUT AS
-- 0 in a parameter means any: how many hadiths, chains, clusters and narrators there are
SELECT @Result = CONCAT(COUNT(DISTINCT HadithID), ',', COUNT(DISTINCT SanadID), ',', COUNT(DISTINCT ClusterID), ',', COUNT(DISTINCT RawyID))
FROM SanadRawyHadith WHERE CAST(@BookID AS INT) IN (0, BookID) AND CAST(@Sa7abyID AS INT) IN (0, Sa7abyID) AND CAST(@ClusterID AS INT) IN (0, ClusterID)
GO
CREATE PROCEDURE SanadHokm @SanadID INT AS
SELECT h.HokmText FROM Sanad s JOIN Hokm h ON h.ID = s.HokmType WHERE s.ID = @SanadID
GO
CREATE PROCEDURE Pro_GetHadithTextBySanadID @SanadID INT, @ResultHadithText NVARCHAR(4000) OUTPUT AS
SELECT @ResultHadithText = h.HadithText FROM Sanad s JOIN Hadith h ON h.ID = s.HadithID WHERE s.ID = @SanadID
GO
CREATE PROCEDURE HadithSanad @HadithID INT AS
SELECT s.ID AS SanadID, s.Path, s.HokmType, k.HokmText FROM Sanad s LEFT JOIN Hokm k ON k.ID = s.HokmType WHERE s.HadithID = @HadithID ORDER BY s.ID
