-- JobSeekerMatching のデータベース (MariaDB)。スキーマ、ストアドプロシージャ、初期データ。
-- SQL Server の代わりに stubs/SqlServer がこのプロシージャを呼ぶ。何度流しても同じ状態になる。
SET NAMES utf8mb4;

CREATE DATABASE IF NOT EXISTS JobSeekerMatching CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'jsm'@'localhost' IDENTIFIED BY 'jsm_pass';
CREATE USER IF NOT EXISTS 'jsm'@'127.0.0.1' IDENTIFIED BY 'jsm_pass';
GRANT SELECT, EXECUTE ON JobSeekerMatching.* TO 'jsm'@'localhost';
GRANT SELECT, EXECUTE ON JobSeekerMatching.* TO 'jsm'@'127.0.0.1';

USE JobSeekerMatching;

DROP TABLE IF EXISTS T_JOBSEEKER_TYPE, M_COMPANY, M_COMMENT, M_NATURE_POINT, M_TYPE, M_NATURE;

-- 表現性マスタ (4つ、番号 1〜4)
CREATE TABLE M_NATURE (
    NATURE_NO     INT          NOT NULL PRIMARY KEY,
    NATURE_NAME_J VARCHAR(50)  NOT NULL
);

-- タイプマスタ (表現性1 × 表現性2 の並び 16通り)
CREATE TABLE M_TYPE (
    TYPE_NO       INT          NOT NULL PRIMARY KEY,
    NATURE_NO_PR1 INT          NOT NULL,
    NATURE_NO_PR2 INT          NOT NULL,
    TYPE_NAME     VARCHAR(50)  NOT NULL,
    PRIORITY      INT          NOT NULL
);

-- 強さポイント (ニーズ8行。左右の表現性番号と文言)
CREATE TABLE M_NATURE_POINT (
    LINE_NO  INT           NOT NULL PRIMARY KEY,
    NATURE_L INT           NOT NULL,
    NATURE_R INT           NOT NULL,
    ACTION_L VARCHAR(200)  NOT NULL,
    ACTION_R VARCHAR(200)  NOT NULL
);

-- コメントマスタ (ランクAはタイプ番号、ランクB・C・Dは表現性番号ごと)
CREATE TABLE M_COMMENT (
    `RANK`       CHAR(1)       NOT NULL,
    TYPE_NO      INT           NOT NULL,
    DISP_COMMENT VARCHAR(400)  NOT NULL,
    PRIMARY KEY (`RANK`, TYPE_NO)
);

-- 求人会社
CREATE TABLE M_COMPANY (
    COMPANY_ID   VARCHAR(20)  NOT NULL PRIMARY KEY,
    COMPANY_NAME VARCHAR(100) NOT NULL,
    LOGIN_ID     VARCHAR(50)  NOT NULL UNIQUE,
    PASSWORD     VARCHAR(50)  NOT NULL
);

-- 会社ごとに登録された求職者のタイプ (1人で複数タイプあり)
CREATE TABLE T_JOBSEEKER_TYPE (
    TESTER_ID  VARCHAR(20)  NOT NULL,
    COMPANY_ID VARCHAR(20)  NOT NULL,
    TYPE_NO    INT          NOT NULL,
    PRIMARY KEY (TESTER_ID, COMPANY_ID, TYPE_NO)
);

INSERT INTO M_NATURE VALUES
 (1, '行動力'), (2, '協調性'), (3, '思考力'), (4, '創造性');

INSERT INTO M_TYPE VALUES
 ( 1, 1, 1, '行動力タイプ',           1),
 ( 2, 1, 2, '行動力・協調性タイプ',   2),
 ( 3, 1, 3, '行動力・思考力タイプ',   2),
 ( 4, 1, 4, '行動力・創造性タイプ',   2),
 ( 5, 2, 1, '協調性・行動力タイプ',   2),
 ( 6, 2, 2, '協調性タイプ',           1),
 ( 7, 2, 3, '協調性・思考力タイプ',   2),
 ( 8, 2, 4, '協調性・創造性タイプ',   2),
 ( 9, 3, 1, '思考力・行動力タイプ',   2),
 (10, 3, 2, '思考力・協調性タイプ',   2),
 (11, 3, 3, '思考力タイプ',           1),
 (12, 3, 4, '思考力・創造性タイプ',   2),
 (13, 4, 1, '創造性・行動力タイプ',   2),
 (14, 4, 2, '創造性・協調性タイプ',   2),
 (15, 4, 3, '創造性・思考力タイプ',   2),
 (16, 4, 4, '創造性タイプ',           1);

-- 5行目は1行目と、7行目は2行目と同じ組み合わせ (cJudgeType が比べる)
INSERT INTO M_NATURE_POINT VALUES
 (1, 1, 2, '自分から進んで動く人がほしい',     '周りと歩調を合わせる人がほしい'),
 (2, 3, 4, '筋道を立てて考える人がほしい',     '新しい発想を出す人がほしい'),
 (3, 1, 3, 'まず手を動かす人がほしい',         'よく調べてから動く人がほしい'),
 (4, 2, 4, 'チームの和を大切にする人がほしい', '独自のやり方を試す人がほしい'),
 (5, 1, 2, '一人でも目標に向かう人がほしい',   '仲間を支える人がほしい'),
 (6, 1, 4, '決めたことをやり抜く人がほしい',   'アイデアを形にする人がほしい'),
 (7, 3, 4, '正確さを重んじる人がほしい',       '前例にとらわれない人がほしい'),
 (8, 2, 3, '人の話をよく聞く人がほしい',       '自分の考えを論理的に示す人がほしい');

INSERT INTO M_COMMENT VALUES
 ('A',  1, '行動力を活かし、自ら動いて成果を出す仕事の分野において、活躍が期待されます。'),
 ('A',  2, '行動力と協調性を活かし、人を巻き込んで進める仕事の分野において、活躍が期待されます。'),
 ('A',  3, '行動力と思考力を活かし、計画して実行する仕事の分野において、活躍が期待されます。'),
 ('A',  4, '行動力と創造性を活かし、新しい事業を立ち上げる仕事の分野において、活躍が期待されます。'),
 ('A',  5, '協調性と行動力を活かし、チームを動かす仕事の分野において、活躍が期待されます。'),
 ('A',  6, '協調性を活かし、人を支える仕事の分野において、活躍が期待されます。'),
 ('A',  7, '協調性と思考力を活かし、調整や相談を受ける仕事の分野において、活躍が期待されます。'),
 ('A',  8, '協調性と創造性を活かし、人の思いを形にする仕事の分野において、活躍が期待されます。'),
 ('A',  9, '思考力と行動力を活かし、問題を見つけて解決する仕事の分野において、活躍が期待されます。'),
 ('A', 10, '思考力と協調性を活かし、組織のマネジメントの分野において、活躍が期待されます。'),
 ('A', 11, '思考力を活かし、分析や研究の仕事の分野において、活躍が期待されます。'),
 ('A', 12, '思考力と創造性を活かし、自分の考えを形にしていく仕事の分野において、活躍が期待されます。'),
 ('A', 13, '創造性と行動力を活かし、企画を実現する仕事の分野において、活躍が期待されます。'),
 ('A', 14, '創造性と協調性を活かし、人と共に作り上げる仕事の分野において、活躍が期待されます。'),
 ('A', 15, '創造性と思考力を活かし、設計や開発の仕事の分野において、活躍が期待されます。'),
 ('A', 16, '創造性を活かし、感性を活かして創造する仕事の分野において、活躍が期待されます。'),
 ('B',  1, '求人側は、積極的で行動力の高いタイプを求めており、複数のポイントで求職者のタイプと一致しています。'),
 ('B',  2, '求人側は、社交的で協調性の高いタイプを求めており、複数のポイントで求職者のタイプと一致しています。'),
 ('B',  3, '求人側は、慎重で思考力の高いタイプを求めており、複数のポイントで求職者のタイプと一致しています。'),
 ('B',  4, '求人側は、独創的で発想力の高いタイプを求めており、複数のポイントで求職者のタイプと一致しています。'),
 ('C',  1, '行動力の面で一部が一致しています。'),
 ('C',  2, '協調性の面で一部が一致しています。'),
 ('C',  3, '思考力の面で一部が一致しています。'),
 ('C',  4, '創造性の面で一部が一致しています。'),
 ('D',  1, '求人側は行動力を求めていますが、求職者のタイプとは異なります。'),
 ('D',  2, '求人側は協調性を求めていますが、求職者のタイプとは異なります。'),
 ('D',  3, '求人側は思考力を求めていますが、求職者のタイプとは異なります。'),
 ('D',  4, '求人側は創造性を求めていますが、求職者のタイプとは異なります。');

INSERT INTO M_COMPANY VALUES
 ('C001', '株式会社さくら商事', 'sakura', 'sakura123'),
 ('C002', 'みどり工業株式会社', 'midori', 'midori456');

INSERT INTO T_JOBSEEKER_TYPE VALUES
 ('J0001', 'C001', 12),
 ('J0002', 'C001',  1),
 ('J0002', 'C001',  6),
 ('J0003', 'C002', 16);

DELIMITER //

-- 会社ログイン: 成功で COMPANY_ID, COMPANY_NAME の1行。IDなしは 1、パスワード違いは 2 (行なし)
CREATE OR REPLACE PROCEDURE Company_CheckLogin(
    IN pLoginID VARCHAR(50), IN pPassword VARCHAR(50),
    OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    IF NOT EXISTS (SELECT 1 FROM M_COMPANY WHERE LOGIN_ID = pLoginID) THEN
        SET ret_ReturnCode = 1;
    ELSEIF NOT EXISTS (SELECT 1 FROM M_COMPANY WHERE LOGIN_ID = pLoginID AND PASSWORD = pPassword) THEN
        SET ret_ReturnCode = 2;
    ELSE
        SELECT COMPANY_ID, COMPANY_NAME FROM M_COMPANY WHERE LOGIN_ID = pLoginID AND PASSWORD = pPassword;
        SET ret_ReturnCode = 0;
    END IF;
END //

CREATE OR REPLACE PROCEDURE Type_SelectType(OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    SELECT TYPE_NO, NATURE_NO_PR1, NATURE_NO_PR2, TYPE_NAME, PRIORITY FROM M_TYPE ORDER BY TYPE_NO;
    SET ret_ReturnCode = 0;
END //

CREATE OR REPLACE PROCEDURE Type_SelectNature(OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    SELECT NATURE_NO, NATURE_NAME_J FROM M_NATURE ORDER BY NATURE_NO;
    SET ret_ReturnCode = 0;
END //

CREATE OR REPLACE PROCEDURE Type_SelectNaturePoint(OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    SELECT LINE_NO, NATURE_L, NATURE_R, ACTION_L, ACTION_R FROM M_NATURE_POINT ORDER BY LINE_NO;
    SET ret_ReturnCode = 0;
END //

CREATE OR REPLACE PROCEDURE Type_SelectComment(OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    SELECT `RANK`, TYPE_NO, DISP_COMMENT FROM M_COMMENT ORDER BY `RANK`, TYPE_NO;
    SET ret_ReturnCode = 0;
END //

-- 求職者タイプ: この会社に登録された求職者IDのタイプ番号
CREATE OR REPLACE PROCEDURE JobSeeker_SelectType(
    IN pTesterID VARCHAR(20), IN pCompanyID VARCHAR(20),
    OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    SELECT TYPE_NO FROM T_JOBSEEKER_TYPE
     WHERE TESTER_ID = pTesterID AND COMPANY_ID = pCompanyID ORDER BY TYPE_NO;
    SET ret_ReturnCode = 0;
END //

-- 評価: 会社タイプ × 求職者タイプごとに1行、よい順。
-- 同じタイプ 'A'、表現性1が同じ 'B'、表現性2が同じ 'C'、それ以外 'D'。
-- 表の引数 (SQL Server のテーブル値パラメータ) は行ごとの配列を並べた JSON で受け取る。
CREATE OR REPLACE PROCEDURE Judge_Evaluation(
    IN plstJudgeTypeC LONGTEXT, IN plstJudgeTypeP LONGTEXT,
    OUT ret_ReturnCode INT, OUT ret_ErrorMsg VARCHAR(4000))
BEGIN
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        GET DIAGNOSTICS CONDITION 1 ret_ErrorMsg = MESSAGE_TEXT;
        SET ret_ReturnCode = -1;
    END;
    SET ret_ErrorMsg = '';
    SELECT CASE
             WHEN c.TypeNoC = p.TypeNoP THEN 'A'
             WHEN tc.NATURE_NO_PR1 = tp.NATURE_NO_PR1 THEN 'B'
             WHEN tc.NATURE_NO_PR2 = tp.NATURE_NO_PR2 THEN 'C'
             ELSE 'D'
           END AS Evaluation,
           c.TypeNoC, p.TypeNoP
      FROM JSON_TABLE(plstJudgeTypeC, '$[*]' COLUMNS (OrdC FOR ORDINALITY, TypeNoC BIGINT PATH '$[0]')) c
     CROSS JOIN JSON_TABLE(plstJudgeTypeP, '$[*]' COLUMNS (OrdP FOR ORDINALITY, TypeNoP BIGINT PATH '$[0]')) p
      LEFT JOIN M_TYPE tc ON tc.TYPE_NO = c.TypeNoC
      LEFT JOIN M_TYPE tp ON tp.TYPE_NO = p.TypeNoP
     ORDER BY Evaluation, c.OrdC, p.OrdP;
    SET ret_ReturnCode = 0;
END //

DELIMITER ;
