-- Schema of SystemDBContext for SQLite, then the seed rows no screen creates.
CREATE TABLE Continents (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name nvarchar(255), Thumbnail text);
CREATE TABLE Nationals (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name text, Thumbnail text, Continent_ID int NOT NULL,
  Delete_Bit bit NOT NULL DEFAULT 0, Delete_User text, Delete_Date datetime);
CREATE TABLE Areas (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name nvarchar(255), National_ID int NOT NULL);
CREATE TABLE TypeCustomers (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name nvarchar(255), Thumbnail text);
CREATE TABLE Customers (ID INTEGER PRIMARY KEY AUTOINCREMENT, Thumbnail text, FirstName nvarchar(255), LastName nvarchar(255),
  Birth datetime, Sexual int NOT NULL, Address nvarchar(255), Phone nvarchar(255), Email nvarchar(255), Hobbies text,
  Area_ID int NOT NULL, Type_Customer int NOT NULL, Total_Money real NOT NULL);
CREATE TABLE TypeProviders (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name nvarchar(255), Thumbnail text);
CREATE TABLE Members (ID_Member INTEGER PRIMARY KEY AUTOINCREMENT, Thumbnail text, FirstName nvarchar(255), LastName nvarchar(255),
  Birth datetime, Sexual int NOT NULL, Address nvarchar(255), Phone nvarchar(255), Email nvarchar(255));
CREATE TABLE Users (ID_User INTEGER PRIMARY KEY AUTOINCREMENT, Name_User nvarchar(255), Password_User text,
  Status_User bit NOT NULL, ID_Member_User int NOT NULL);
CREATE TABLE Providers (ID INTEGER PRIMARY KEY AUTOINCREMENT, Code_Provider nvarchar(255), Slug_Provider nvarchar(255), Name nvarchar(255),
  Thumbnail text, Address nvarchar(255), Phone nvarchar(255), Email nvarchar(255), Fax nvarchar(255), KeyPerson nvarchar(255),
  Mobile nvarchar(255), Rating int NOT NULL, Content_Provider text, Area_ID int NOT NULL, TypeProvider_ID int NOT NULL, ID_User int NOT NULL);
CREATE TABLE Hotels (ID INTEGER PRIMARY KEY AUTOINCREMENT, Code_Provider nvarchar(255), Slug_Provider nvarchar(255), Name nvarchar(255),
  Director nvarchar(255), Thumbnail text, Logo_Hotel text, Address nvarchar(255), Phone nvarchar(255), Email nvarchar(255),
  Fax nvarchar(255), KeyPerson nvarchar(255), Mobile nvarchar(255), Number_VAT text, Type_Bank text, Name_Bank text,
  Username_Bank text, General_Room text, Room_Single text, Room_Twin text, Room_Double text, Best_Price text, Lowest_Price text,
  Rating int NOT NULL, Content_Provider text, Area_ID int NOT NULL, ID_User int NOT NULL);
CREATE TABLE Upload_Images (ID_Upload_File INTEGER PRIMARY KEY AUTOINCREMENT, Member_Upload int NOT NULL, ID_ForeignKey_Hotel int NOT NULL,
  All_File text, NAME text, TYPE text, SIZE text);
CREATE TABLE Manager_Roles (ID nvarchar(255) PRIMARY KEY, Mo_Ta text, Code_Menu int NOT NULL);
CREATE TABLE Manager_Role_Controls (ID INTEGER PRIMARY KEY AUTOINCREMENT, MENU_ID nvarchar(255), CONTROL text);
CREATE TABLE Manager_Role_PQs (ID INTEGER PRIMARY KEY AUTOINCREMENT, ID_User_PQ int NOT NULL, Menu_Role nvarchar(255), Chuc_Nang text,
  Create_User text, Create_Date datetime, Update_User text, Update_Date datetime, Delete_User text, Delete_Date datetime,
  Delete_Bit text, Is_Active bit NOT NULL);
CREATE TABLE Menu_Generals (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name nvarchar(255), Mo_Ta text, Thumb_Menu text);
CREATE TABLE Hop_Dong_Khach_Sans (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name text, Ma_So_Hop_Dong text, Noi_Dung_Hop_Dong text,
  Tap_Tin_Hop_Dong text, Tinh_Trang_Ky bit NOT NULL, Ngay_Ky datetime, Ngay_Hieu_Luc datetime, Ngay_Het_Hieu_Luc datetime,
  ID_ForeignKey_Hotel int NOT NULL, Nhan_Vien_Tao int NOT NULL);
CREATE TABLE Tours (ID_Tour INTEGER PRIMARY KEY AUTOINCREMENT, Ten_Tour text, NoiDung_Tour text, ThoiGian_DI datetime, ThoiGian_Ve datetime,
  Ngay_DatCoc datetime, Tong_Khach int NOT NULL, Tong_Ngay int NOT NULL, Tong_Dem int NOT NULL, Gia_TrenDauNguoi real NOT NULL,
  Gia_TongTour real NOT NULL, ID_User int NOT NULL);
CREATE TABLE DichVu_Tours (ID INTEGER PRIMARY KEY AUTOINCREMENT, ID_ForeignKey_DVTour int NOT NULL, ID_ForeignKey_Hotel int NOT NULL, NoiDung_DV text);
CREATE TABLE Tin_Tuc_Noi_Bos (ID_Tin_Tuc_Noi_Bo INTEGER PRIMARY KEY AUTOINCREMENT, Anh_Dai_Dien text, Tieu_De_Tin_Tuc text,
  Noi_Dung_Tin_Tuc text, Ngay_Dang_Tin_Tuc datetime, ID_User int NOT NULL);

INSERT INTO Manager_Roles (ID, Mo_Ta, Code_Menu) VALUES
  ('Continent', 'Châu lục', 2), ('National', 'Quốc gia', 2), ('Area', 'Khu vực', 2), ('TypeCustomer', 'Loại khách hàng', 2),
  ('Customer', 'Khách hàng', 3), ('Member', 'Thành viên', 4), ('Manager_Role_PQ', 'Phân quyền', 4),
  ('Provider', 'Nhà cung cấp', 5), ('Hotel', 'Khách sạn', 6), ('Hop_Dong_Khach_San', 'Hợp đồng khách sạn', 6), ('Tour', 'Tour', 7);
INSERT INTO Manager_Role_Controls (MENU_ID, CONTROL) VALUES
  ('Continent', 'Index'), ('Continent', 'Create'), ('Continent', 'Edit'), ('Continent', 'Delete'),
  ('National', 'Index'), ('National', 'Create'), ('National', 'Edit'), ('National', 'Delete'),
  ('Area', 'Index'), ('Area', 'Create'), ('Area', 'Edit'), ('Area', 'Delete'),
  ('TypeCustomer', 'Index'), ('TypeCustomer', 'Create'), ('TypeCustomer', 'Edit'), ('TypeCustomer', 'Delete'),
  ('Customer', 'Index'), ('Customer', 'Create'), ('Customer', 'Edit'),
  ('Member', 'Index'), ('Member', 'Create'), ('Member', 'Edit'),
  ('Manager_Role_PQ', 'Index'), ('Manager_Role_PQ', 'Create'),
  ('Provider', 'Index'), ('Provider', 'Create'), ('Provider', 'Edit'),
  ('Hotel', 'Index'), ('Hotel', 'Create'), ('Hotel', 'Upload_Albums'),
  ('Hop_Dong_Khach_San', 'Index'), ('Hop_Dong_Khach_San', 'Create'),
  ('Tour', 'Index'), ('Tour', 'Create'), ('Tour', 'Create_DichVu');
INSERT INTO TypeProviders (Name, Thumbnail) VALUES ('Khách sạn', ''), ('Nhà hàng', ''), ('Vận chuyển', '');
INSERT INTO Members (Thumbnail, FirstName, LastName, Birth, Sexual, Address, Phone, Email) VALUES
  ('', 'Quản', 'Trị', '1990-01-01 00:00:00', 1, '', '', 'admin@localhost');
INSERT INTO Users (Name_User, Password_User, Status_User, ID_Member_User) VALUES
  ('admin', '240be518fabd2724ddb6f04eeb1da5967448d7e831c08c8fa822809f74c720a9', 1, 1);
INSERT INTO Manager_Role_PQs (ID_User_PQ, Menu_Role, Chuc_Nang, Is_Active)
  SELECT 1, ID, 'Index', 1 FROM Manager_Roles;
