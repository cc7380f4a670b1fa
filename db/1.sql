-- 程序目录下的1.db：项目列表（isCurrent=1为当前项目）与注册信息Cfg2（安装后由AfterSetupApp填写id为1的行）

CREATE TABLE myproject (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    isCurrent INTEGER DEFAULT 0
);
CREATE TABLE Cfg2 (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    sd INTEGER DEFAULT 0,
    cd INTEGER DEFAULT 0,
    ld INTEGER DEFAULT 0,
    rg1 TEXT,
    validateCode TEXT
);

INSERT INTO myproject (id, name, isCurrent) VALUES (1, 'project1', 1);
INSERT INTO Cfg2 (id) VALUES (1);
