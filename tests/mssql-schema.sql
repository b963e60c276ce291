-- The schema the SQL Server tests read through the stand-in (database orm_mssql_test, as orm).
DROP VIEW IF EXISTS customer_orders;
DROP TABLE IF EXISTS tag, note, order_line, orders, product, customer;
DROP DOMAIN IF EXISTS tinyint, rowversion;
CREATE DOMAIN tinyint AS smallint;
CREATE DOMAIN rowversion AS bytea;

CREATE TABLE customer (
    customer_id serial PRIMARY KEY,
    name varchar(50) NOT NULL,
    email varchar(100),
    joined timestamp DEFAULT now(),
    active bool DEFAULT true,
    born date
);
COMMENT ON TABLE customer IS 'People who buy';
COMMENT ON COLUMN customer.name IS 'Full name';

CREATE TABLE product (
    product_id int PRIMARY KEY,
    code char(8),
    title text,
    price numeric(10, 2),
    weight float8,
    rating real,
    stock bigint,
    photo bytea,
    guid uuid
);

CREATE TABLE orders (
    order_id int PRIMARY KEY,
    customer_id int NOT NULL REFERENCES customer,
    total money
);

CREATE TABLE order_line (
    order_id int REFERENCES orders,
    product_id int REFERENCES product,
    quantity smallint DEFAULT 1,
    PRIMARY KEY (order_id, product_id)
);

-- Keys of other types than int, and column types with no arm of their own in the class writers.
CREATE TABLE note (
    code varchar(8) PRIMARY KEY,
    grade tinyint,
    version rowversion,
    body xml
);

CREATE TABLE tag (
    tag_id uuid PRIMARY KEY,
    label varchar(20),
    note_code varchar(8) REFERENCES note
);

CREATE VIEW customer_orders AS
    SELECT c.name, o.order_id FROM customer c JOIN orders o ON o.customer_id = c.customer_id;

INSERT INTO customer (name, email, joined, active) VALUES ('Ann', NULL, '2020-02-29 13:45:10.5', true);
INSERT INTO product VALUES (7, 'AB-1', 'Lamp', -1234.56, 2.5, 4.5, 9000000000, '\x0102', '6f1c2a3e-0000-4000-8000-00000000abcd');
INSERT INTO orders VALUES (1, 1, 12.34);
INSERT INTO order_line VALUES (1, 7, 3);
