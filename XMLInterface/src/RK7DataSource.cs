/*
 * Holds the IRK7Data query source that derived report sources read.
 */
namespace XMLInterface {
    public class RK7DataSource : BaseDataSource {
        protected IRK7Data _data;

        public RK7DataSource(IRK7Data data) {
            _data = data;
        }
    }
}
