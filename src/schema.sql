-- Torvoza 验箱数据库结构：新库时由数据层执行
create table Warehouse (Warehouse_No text primary key, Warehouse_Na text);
create table Supply (Supply_No text primary key, Supply_Abv text);
create table WareArrival (ArrivalId text primary key, Manual_Id text, Esti_Date text, Supply_No text, Warehouse_No text,
    Purchase_Id text, Quantity integer, Amount numeric, Remark text);
create table Box (BoxNo text primary key, ArrivalID text, Purchase_ID text, BoxType text, Warehouse_No text,
    BoxQty integer not null default 0, Examiner text, ExamineTime text);
-- 箱内货品：每个尺码字段一列件数（Size.FieldName）
create table BoxDetail (BoxNo text not null, Goods_No text not null, ColorID text not null, Long text not null default '',
    x1 integer default 0, x2 integer default 0, x3 integer default 0, x4 integer default 0, x5 integer default 0,
    x6 integer default 0, x7 integer default 0, x8 integer default 0, x9 integer default 0, x10 integer default 0,
    primary key (BoxNo, Goods_No, ColorID, Long));
create table Goods (Goods_No text primary key, Goods_Name text, UnitPrice numeric);
create table Color (ColorID text primary key, Color text);
create table Size (Size text primary key, FieldName text not null);
-- 条码：Quantity为条码代表的件数，1为单件
create table Barcode (Barcode text primary key, Goods_No text not null, ColorID text not null, Long text not null default '',
    Size text not null, Quantity integer not null default 1);
-- 货品标签：BoxNo在其箱验完后填入
create table GoodsLabel (LabelNo text primary key, Goods_No text not null, ColorID text not null, Long text not null default '',
    Size text not null, BoxNo text not null default '');
