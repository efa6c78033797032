create table tbl_device_info (
	di_id int identity(1,1) primary key,
	device_imei nvarchar(200),
	device_token nvarchar(200),
	longitude nvarchar(50),
	lattitude nvarchar(50),
	date date,
	img nvarchar(4000),
	status int,
	e_date datetime,
	ent_by int
);
