CREATE PROCEDURE va_Pager201301
    @TableName varchar(max),
    @SqlFilter varchar(max),
    @KeyFieldName varchar(100),
    @OrderBy varchar(max),
    @PageIndex int,
    @PageSize int
AS
BEGIN
    SET NOCOUNT ON

    DECLARE @From nvarchar(max)
    DECLARE @Where nvarchar(max)
    DECLARE @Order nvarchar(max)
    DECLARE @Sql nvarchar(max)
    DECLARE @FirstRow int
    DECLARE @LastRow int

    -- A derived table "(SELECT ...)" needs an alias; a table name or an already aliased source is used as given.
    SET @From = LTRIM(RTRIM(ISNULL(@TableName, '')))
    IF LEFT(@From, 1) = '(' AND RIGHT(@From, 1) = ')'
        SET @From = @From + N' AS PagerSource'

    SET @Where = N''
    IF LEN(LTRIM(RTRIM(ISNULL(@SqlFilter, '')))) > 0
        SET @Where = N' WHERE ' + @SqlFilter

    SET @Order = LTRIM(RTRIM(ISNULL(@OrderBy, '')))
    IF LEN(@Order) = 0
        SET @Order = @KeyFieldName + N' ASC'

    -- -1 (or no page size) returns every row.
    IF @PageIndex = -1 OR @PageSize IS NULL OR @PageSize <= 0
    BEGIN
        SET @Sql = N'SELECT * FROM ' + @From + @Where + N' ORDER BY ' + @Order
        EXEC (@Sql)
        RETURN
    END

    IF @PageIndex IS NULL OR @PageIndex < 1
        SET @PageIndex = 1
    SET @FirstRow = (@PageIndex - 1) * @PageSize + 1
    SET @LastRow = @PageIndex * @PageSize

    -- Number the filtered rows, keep the page in a temp table, then return its columns without the row number.
    SET @Sql = N'SELECT * INTO #PagerPage FROM (SELECT ROW_NUMBER() OVER (ORDER BY ' + @Order + N') AS PagerRowNum, * FROM '
        + @From + @Where + N') AS PagerNumbered WHERE PagerRowNum BETWEEN '
        + CAST(@FirstRow AS nvarchar(20)) + N' AND ' + CAST(@LastRow AS nvarchar(20)) + N';
DECLARE @Cols nvarchar(max);
SET @Cols = STUFF((SELECT N'','' + QUOTENAME(name) FROM tempdb.sys.columns
    WHERE object_id = OBJECT_ID(N''tempdb..#PagerPage'') AND name <> N''PagerRowNum'' ORDER BY column_id
    FOR XML PATH(''''), TYPE).value(''.'', ''nvarchar(max)''), 1, 1, N'''');
EXEC (N''SELECT '' + @Cols + N'' FROM #PagerPage ORDER BY PagerRowNum'');
DROP TABLE #PagerPage;'
    EXEC (@Sql)
END
GO
