/*
 * Groups, for one named server, a single IRK7Data and one long-lived instance of each data source
 * built on it. The data object is either passed in, such as an RK7DataDebug, or created as an
 * RK7Data from connection settings. CreateSource then binds every source to it. The accessor
 * methods return those same instances on each call, so a setting applied through one accessor is
 * seen by every later caller.
 */
using XMLInterface.Sources;

namespace XMLInterface
{
    public class RK7Session
    {
        #region Fields 

        private HallPlansSource  hallPlansSrc;
        private OrdersSource     ordersSrc;
        private PersonalSource   personalSrc;
        private MenuSource       menuSrc;
        private ModifiersSource  modifiersSrc;

        private BalanceReportSource     balanceReportSrc;
        private SumOrdersReportSource   sumOrdersReportSrc;
        private SumWaitersReportSource  sumWaitersReportSrc;
        private MoneyReportSource       moneyReportSrc;
        private DishesReportSource      dishReportSrc;
        private SystemInfoSource        systemInfoSrc;

        private ChecksSource checksSrc;

        private IRK7Data data;
        private string   name;

        #endregion


            #region Constructors

        public RK7Session(IRK7Data _data, string _servName)
        {
            data = _data;
            // data must be assigned before CreateSource runs, since every source receives it in
            // its constructor.
            CreateSource();
            name = _servName;
        }

        public RK7Session(string _servName, string cryptKey, string addressName, string connectName, string dllDir)
        {
            data = new RK7Data(cryptKey, addressName, connectName, dllDir);
            CreateSource();
            name = _servName;
        }
        
        private void CreateSource()
        {
            hallPlansSrc    = new HallPlansSource(data);
            ordersSrc       = new OrdersSource(data);
            personalSrc     = new PersonalSource(data);
            menuSrc         = new MenuSource(data);
            modifiersSrc    = new ModifiersSource(data);

            balanceReportSrc = new BalanceReportSource(data);
            sumOrdersReportSrc = new SumOrdersReportSource(data);
            sumWaitersReportSrc = new SumWaitersReportSource(data);
            moneyReportSrc = new MoneyReportSource(data);
            dishReportSrc = new DishesReportSource(data);
            systemInfoSrc = new SystemInfoSource(data);

            checksSrc = new ChecksSource(data);
        }

        #endregion


        public IRK7Data Data { get { return data; } }
        public string Name { get { return name; } }

        public HallPlansSource HallPlansSrc()
        {
            return hallPlansSrc;
        }

        /// <summary>
        /// Sets the directories on the shared hall plan source before returning it. Later calls to
        /// the parameterless overload get the same object with these directories still set.
        /// </summary>
        public HallPlansSource HallPlansSrc(string hallPlansDir, string hallPlansVDir)
        {
            hallPlansSrc.SetDirectories(hallPlansDir, hallPlansVDir);
            return hallPlansSrc;
        }

        /// <summary>
        /// Возвращает объект динамически отображающий список заказов системы.
        /// </summary>
        /// <param name="priceScale">шкала цен</param>
        public OrdersSource OrdersSrc(uint? priceScale = null)
        {
            // PriceScale is overwritten on every call. Calling OrdersSrc() with no argument
            // therefore resets any scale set earlier to null for every user of the shared source.
            ordersSrc.PriceScale = priceScale;
            return ordersSrc;
        }

        /// <summary>
        /// Возвращает объект динамически отображающий список сотрукднков системы.
        /// </summary>
        public PersonalSource PersonalSrc()
        {
            return personalSrc;
        }

        public MenuSource MenuSrc()
        {
            return menuSrc;
        }

        public ModifiersSource ModifiersSrc()
        {
            return modifiersSrc;
        }

        public BalanceReportSource BalanceReportSrc()
        {
            return balanceReportSrc;
        }

        public SumOrdersReportSource SumOrdersReportSrc()
        {
            return sumOrdersReportSrc;
        }

        public SumWaitersReportSource SumWaitersReportSrc()
        {
            return sumWaitersReportSrc;
        }

        public MoneyReportSource MoneyReportSrc()
        {
            return moneyReportSrc;
        }

        public DishesReportSource DishReportSrc()
        {
            return dishReportSrc;
        }

        public SystemInfoSource SystemInfoSrc()
        {
            return systemInfoSrc;
        }

        /// <summary>
        /// Возвращает объект для работы с чеками (пречеками)
        /// </summary>
        public ChecksSource ChecksSrc()
        {
            return checksSrc;
        }
    }
}
