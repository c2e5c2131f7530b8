namespace XMLInterface
{
    /// <summary>
    /// Вид отчёта "Денежные средства"; числа те, что передают страницы Money.
    /// </summary>
    public enum MoneyReportType
    {
        ByCurrencyTypes = 0,
        ByCashiers = 1,
        ByStations = 2,
        ByOrdersCategories = 3
    }
}
