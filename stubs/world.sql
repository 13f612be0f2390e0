-- A small sample world for the stand-in server: two players, the 17 ports and their trade.
-- Logins: anna / sea123 (Spain, in port at Valencia), marco / venice9 (Italy, at sea by Genoa).

INSERT INTO Server (srvStatus, srvVersion, srvMessage) VALUES (1, 10134, 'The server is down for maintenance.');
INSERT INTO ServerMax (svmMax, svmMessage) VALUES (50, 'The server is full. Please try again later.');
INSERT INTO Environment (envTime, envWeather) VALUES (12, 1);

INSERT INTO Users (usrID, usrName, usrPass, usrNation, usrHome, usrPortrait) VALUES
  (1, 'anna', 'sea123', 1, 4, 1),
  (2, 'marco', 'venice9', 2, 7, 2);
INSERT INTO Emails (usrID, emlValidated) VALUES (1, 1), (2, 1);
INSERT INTO Activity (usrID) VALUES (1), (2);
INSERT INTO Preferences (usrID) VALUES (1), (2);
INSERT INTO Ships (usrID, shpType, shpCargoHolds, shpSupplyHolds, shpCrew, shpSupplies, shpCargo1Type, shpCargo1, shpGold, shpExperience, shpTurns) VALUES
  (1, 1, 40, 200, 10, 50, 0, 0, 5000, 30, 300),
  (2, 2, 60, 300, 15, 120, 1, 20, 8000, 600, 300);
INSERT INTO Locations (usrID, locID_x, locID_y, locFacing, locAtPort) VALUES
  (1, 40, 41, 2, 4),
  (2, 65, 14, 2, 0);

INSERT INTO Ports (prtID, prtLevel, prtLevelMax, prtWaitress, prtAlly, prtLoyalty) VALUES
  (1, 3, 5, 4, 1, 1),
  (2, 2, 4, 0, 1, 1),
  (3, 2, 4, 0, 1, 2),
  (4, 5, 6, 1, 1, 3),
  (5, 2, 3, 0, 1, 2),
  (6, 4, 5, 0, 1, 3),
  (7, 5, 6, 2, 2, 3),
  (8, 3, 5, 0, 2, 2),
  (9, 2, 4, 0, 0, 0),
  (10, 4, 6, 3, 2, 3),
  (11, 2, 3, 0, 0, 0),
  (12, 3, 5, 0, 3, 2),
  (13, 5, 6, 5, 3, 3),
  (14, 2, 4, 0, 3, 1),
  (15, 3, 5, 6, 0, 0),
  (16, 1, 3, 0, 3, 1),
  (17, 1, 3, 0, 0, 0);

INSERT INTO Investments (prtID, couID, invAmount) VALUES
  (1, 1, 14000), (1, 2, 6500), (1, 3, 11000),
  (2, 1, 24500), (2, 2, 2000), (2, 3, 6500),
  (3, 1, 20000), (3, 2, 12500), (3, 3, 2000),
  (4, 1, 15500), (4, 2, 8000), (4, 3, 12500),
  (5, 1, 26000), (5, 2, 3500), (5, 3, 8000),
  (6, 1, 21500), (6, 2, 14000), (6, 3, 3500),
  (7, 1, 5000), (7, 2, 21500), (7, 3, 14000),
  (8, 1, 15500), (8, 2, 17000), (8, 3, 9500),
  (9, 1, 11000), (9, 2, 15500), (9, 3, 5000),
  (10, 1, 6500), (10, 2, 23000), (10, 3, 15500),
  (11, 1, 2000), (11, 2, 6500), (11, 3, 11000),
  (12, 1, 12500), (12, 2, 2000), (12, 3, 18500),
  (13, 1, 8000), (13, 2, 12500), (13, 3, 14000),
  (14, 1, 3500), (14, 2, 8000), (14, 3, 24500),
  (15, 1, 14000), (15, 2, 3500), (15, 3, 8000),
  (16, 1, 9500), (16, 2, 14000), (16, 3, 15500),
  (17, 1, 5000), (17, 2, 9500), (17, 3, 14000);

-- gdsBuySell: 1 the port sells, 0 the port buys
INSERT INTO Goods (prtID, gdsBuySell, gdsType, gdsAmount, gdsArrivalTime) VALUES
  (1, 1, 2, 700, NOW() - INTERVAL 97 MINUTE), (1, 0, 7, 550, NOW() - INTERVAL 89 MINUTE),
  (1, 1, 3, 1000, NOW() - INTERVAL 128 MINUTE), (1, 0, 8, 1250, NOW() - INTERVAL 142 MINUTE),
  (1, 1, 4, 1300, NOW() - INTERVAL 159 MINUTE), (1, 0, 9, 550, NOW() - INTERVAL 195 MINUTE),
  (2, 1, 3, 1000, NOW() - INTERVAL 194 MINUTE), (2, 0, 8, 900, NOW() - INTERVAL 178 MINUTE),
  (2, 1, 4, 1300, NOW() - INTERVAL 225 MINUTE), (2, 0, 9, 200, NOW() - INTERVAL 231 MINUTE),
  (2, 1, 6, 400, NOW() - INTERVAL 256 MINUTE), (2, 0, 10, 900, NOW() - INTERVAL 284 MINUTE),
  (3, 1, 4, 1300, NOW() - INTERVAL 291 MINUTE), (3, 0, 9, 1250, NOW() - INTERVAL 267 MINUTE),
  (3, 1, 6, 400, NOW() - INTERVAL 322 MINUTE), (3, 0, 10, 550, NOW() - INTERVAL 320 MINUTE),
  (3, 1, 7, 700, NOW() - INTERVAL 353 MINUTE), (3, 0, 11, 1250, NOW() - INTERVAL 373 MINUTE),
  (4, 1, 6, 400, NOW() - INTERVAL 388 MINUTE), (4, 0, 10, 200, NOW() - INTERVAL 356 MINUTE),
  (4, 1, 7, 700, NOW() - INTERVAL 419 MINUTE), (4, 0, 11, 900, NOW() - INTERVAL 409 MINUTE),
  (4, 1, 8, 1000, NOW() - INTERVAL 450 MINUTE), (4, 0, 1, 200, NOW() - INTERVAL 462 MINUTE),
  (5, 1, 7, 700, NOW() - INTERVAL 485 MINUTE), (5, 0, 11, 550, NOW() - INTERVAL 445 MINUTE),
  (5, 1, 8, 1000, NOW() - INTERVAL 516 MINUTE), (5, 0, 1, 1250, NOW() - INTERVAL 498 MINUTE),
  (5, 1, 9, 1300, NOW() - INTERVAL 547 MINUTE), (5, 0, 2, 550, NOW() - INTERVAL 551 MINUTE),
  (6, 1, 8, 1000, NOW() - INTERVAL 582 MINUTE), (6, 0, 1, 900, NOW() - INTERVAL 534 MINUTE),
  (6, 1, 9, 1300, NOW() - INTERVAL 613 MINUTE), (6, 0, 2, 200, NOW() - INTERVAL 587 MINUTE),
  (6, 1, 10, 400, NOW() - INTERVAL 644 MINUTE), (6, 0, 3, 900, NOW() - INTERVAL 640 MINUTE),
  (7, 1, 9, 1300, NOW() - INTERVAL 679 MINUTE), (7, 0, 2, 1250, NOW() - INTERVAL 623 MINUTE),
  (7, 1, 10, 400, NOW() - INTERVAL 710 MINUTE), (7, 0, 3, 550, NOW() - INTERVAL 676 MINUTE),
  (7, 1, 11, 700, NOW() - INTERVAL 741 MINUTE), (7, 0, 4, 1250, NOW() - INTERVAL 729 MINUTE),
  (8, 1, 10, 400, NOW() - INTERVAL 776 MINUTE), (8, 0, 3, 200, NOW() - INTERVAL 712 MINUTE),
  (8, 1, 11, 700, NOW() - INTERVAL 807 MINUTE), (8, 0, 4, 900, NOW() - INTERVAL 765 MINUTE),
  (8, 1, 1, 1000, NOW() - INTERVAL 838 MINUTE), (8, 0, 6, 200, NOW() - INTERVAL 818 MINUTE),
  (9, 1, 11, 700, NOW() - INTERVAL 873 MINUTE), (9, 0, 4, 550, NOW() - INTERVAL 801 MINUTE),
  (9, 1, 1, 1000, NOW() - INTERVAL 904 MINUTE), (9, 0, 6, 1250, NOW() - INTERVAL 854 MINUTE),
  (9, 1, 2, 1300, NOW() - INTERVAL 935 MINUTE), (9, 0, 7, 550, NOW() - INTERVAL 907 MINUTE),
  (10, 1, 1, 1000, NOW() - INTERVAL 970 MINUTE), (10, 0, 6, 900, NOW() - INTERVAL 890 MINUTE),
  (10, 1, 2, 1300, NOW() - INTERVAL 1001 MINUTE), (10, 0, 7, 200, NOW() - INTERVAL 943 MINUTE),
  (10, 1, 3, 400, NOW() - INTERVAL 1032 MINUTE), (10, 0, 8, 900, NOW() - INTERVAL 996 MINUTE),
  (11, 1, 2, 1300, NOW() - INTERVAL 1067 MINUTE), (11, 0, 7, 1250, NOW() - INTERVAL 979 MINUTE),
  (11, 1, 3, 400, NOW() - INTERVAL 1098 MINUTE), (11, 0, 8, 550, NOW() - INTERVAL 1032 MINUTE),
  (11, 1, 4, 700, NOW() - INTERVAL 1129 MINUTE), (11, 0, 9, 1250, NOW() - INTERVAL 1085 MINUTE),
  (12, 1, 3, 400, NOW() - INTERVAL 1164 MINUTE), (12, 0, 8, 200, NOW() - INTERVAL 1068 MINUTE),
  (12, 1, 4, 700, NOW() - INTERVAL 1195 MINUTE), (12, 0, 9, 900, NOW() - INTERVAL 1121 MINUTE),
  (12, 1, 6, 1000, NOW() - INTERVAL 1226 MINUTE), (12, 0, 10, 200, NOW() - INTERVAL 1174 MINUTE),
  (13, 1, 4, 700, NOW() - INTERVAL 1261 MINUTE), (13, 0, 9, 550, NOW() - INTERVAL 1157 MINUTE),
  (13, 1, 6, 1000, NOW() - INTERVAL 1292 MINUTE), (13, 0, 10, 1250, NOW() - INTERVAL 1210 MINUTE),
  (13, 1, 7, 1300, NOW() - INTERVAL 1323 MINUTE), (13, 0, 11, 550, NOW() - INTERVAL 1263 MINUTE),
  (14, 1, 6, 1000, NOW() - INTERVAL 1358 MINUTE), (14, 0, 10, 900, NOW() - INTERVAL 1246 MINUTE),
  (14, 1, 7, 1300, NOW() - INTERVAL 1389 MINUTE), (14, 0, 11, 200, NOW() - INTERVAL 1299 MINUTE),
  (14, 1, 8, 400, NOW() - INTERVAL 1420 MINUTE), (14, 0, 1, 900, NOW() - INTERVAL 1352 MINUTE),
  (15, 1, 7, 1300, NOW() - INTERVAL 1455 MINUTE), (15, 0, 11, 1250, NOW() - INTERVAL 1335 MINUTE),
  (15, 1, 8, 400, NOW() - INTERVAL 1486 MINUTE), (15, 0, 1, 550, NOW() - INTERVAL 1388 MINUTE),
  (15, 1, 9, 700, NOW() - INTERVAL 1517 MINUTE), (15, 0, 2, 1250, NOW() - INTERVAL 1441 MINUTE),
  (16, 1, 8, 400, NOW() - INTERVAL 1552 MINUTE), (16, 0, 1, 200, NOW() - INTERVAL 1424 MINUTE),
  (16, 1, 9, 700, NOW() - INTERVAL 1583 MINUTE), (16, 0, 2, 900, NOW() - INTERVAL 1477 MINUTE),
  (16, 1, 10, 1000, NOW() - INTERVAL 1614 MINUTE), (16, 0, 3, 200, NOW() - INTERVAL 1530 MINUTE),
  (17, 1, 9, 700, NOW() - INTERVAL 1649 MINUTE), (17, 0, 2, 550, NOW() - INTERVAL 1513 MINUTE),
  (17, 1, 10, 1000, NOW() - INTERVAL 1680 MINUTE), (17, 0, 3, 1250, NOW() - INTERVAL 1566 MINUTE),
  (17, 1, 11, 1300, NOW() - INTERVAL 1711 MINUTE), (17, 0, 4, 550, NOW() - INTERVAL 1619 MINUTE);

INSERT INTO ShipsForSale (prtID, s4sType, s4sCargo, s4sCrew, s4sSupplies, s4sCost, s4sLevel, s4sArrivalTime) VALUES
  (1, 2, 30, 10, 220, 3000, 1, NOW() - INTERVAL 7 HOUR),
  (1, 4, 60, 20, 400, 12000, 5, NOW() - INTERVAL 9 HOUR),
  (2, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 13 HOUR),
  (2, 5, 50, 25, 350, 20000, 8, NOW() - INTERVAL 15 HOUR),
  (3, 1, 20, 5, 150, 1500, 0, NOW() - INTERVAL 16 HOUR),
  (3, 6, 90, 35, 500, 45000, 12, NOW() - INTERVAL 21 HOUR),
  (4, 2, 30, 10, 220, 3000, 1, NOW() - INTERVAL 22 HOUR),
  (4, 7, 120, 40, 650, 80000, 18, NOW() - INTERVAL 27 HOUR),
  (4, 7, 120, 40, 650, 80000, 18, NOW() - INTERVAL 27 HOUR),
  (4, 8, 150, 50, 800, 120000, 25, NOW() - INTERVAL 28 HOUR),
  (5, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 28 HOUR),
  (5, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 28 HOUR),
  (6, 1, 20, 5, 150, 1500, 0, NOW() - INTERVAL 31 HOUR),
  (6, 4, 60, 20, 400, 12000, 5, NOW() - INTERVAL 34 HOUR),
  (7, 2, 30, 10, 220, 3000, 1, NOW() - INTERVAL 37 HOUR),
  (7, 5, 50, 25, 350, 20000, 8, NOW() - INTERVAL 40 HOUR),
  (7, 7, 120, 40, 650, 80000, 18, NOW() - INTERVAL 42 HOUR),
  (7, 8, 150, 50, 800, 120000, 25, NOW() - INTERVAL 43 HOUR),
  (8, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 43 HOUR),
  (8, 6, 90, 35, 500, 45000, 12, NOW() - INTERVAL 46 HOUR),
  (9, 1, 20, 5, 150, 1500, 0, NOW() - INTERVAL 46 HOUR),
  (9, 7, 120, 40, 650, 80000, 18, NOW() - INTERVAL 52 HOUR),
  (10, 2, 30, 10, 220, 3000, 1, NOW() - INTERVAL 52 HOUR),
  (10, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 53 HOUR),
  (11, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 58 HOUR),
  (11, 4, 60, 20, 400, 12000, 5, NOW() - INTERVAL 59 HOUR),
  (12, 1, 20, 5, 150, 1500, 0, NOW() - INTERVAL 61 HOUR),
  (12, 5, 50, 25, 350, 20000, 8, NOW() - INTERVAL 65 HOUR),
  (13, 2, 30, 10, 220, 3000, 1, NOW() - INTERVAL 67 HOUR),
  (13, 6, 90, 35, 500, 45000, 12, NOW() - INTERVAL 71 HOUR),
  (13, 7, 120, 40, 650, 80000, 18, NOW() - INTERVAL 72 HOUR),
  (13, 8, 150, 50, 800, 120000, 25, NOW() - INTERVAL 73 HOUR),
  (14, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 73 HOUR),
  (14, 7, 120, 40, 650, 80000, 18, NOW() - INTERVAL 77 HOUR),
  (15, 1, 20, 5, 150, 1500, 0, NOW() - INTERVAL 76 HOUR),
  (15, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 78 HOUR),
  (16, 2, 30, 10, 220, 3000, 1, NOW() - INTERVAL 82 HOUR),
  (16, 4, 60, 20, 400, 12000, 5, NOW() - INTERVAL 84 HOUR),
  (17, 3, 45, 15, 300, 6000, 3, NOW() - INTERVAL 88 HOUR),
  (17, 5, 50, 25, 350, 20000, 8, NOW() - INTERVAL 90 HOUR);

INSERT INTO Relations (rlnNation1, rlnNation2, rlnStatus, rlnTrend) VALUES (1, 2, 80, 1), (1, 3, 30, -1), (2, 3, 50, 0);
INSERT INTO Bounties (usrID, bntNation, bntAmount) VALUES (2, 1, 2500), (1, 3, 1200);
