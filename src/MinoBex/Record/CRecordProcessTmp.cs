/*
 * Defines a stateless class whose only member is an empty parameterless constructor.
 */
namespace MinoBex.Record {
    public class CRecordProcessTmp {
        public CRecordProcessTmp() {
        }
    }
} // namespace MinoBex.Record
