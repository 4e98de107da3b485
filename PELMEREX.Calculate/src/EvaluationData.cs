/*
 * Carries the new and existing structures derived from a project, plus each layer's verification
 * type. The project constructor leaves those types unset; Calculate reads them to choose each
 * layer's checks.
 */
using PELMEREX.Project;

namespace PELMEREX.Calculate {
    public class EvaluationData {
        public Structure existingStructure;
        public Structure newStructure;
        public VerificationType verificationTypeUpper;
        public VerificationType verificationTypeBottom;

        public EvaluationData() { }

        public EvaluationData(Base projectData) {
            existingStructure = new ExistingStructure(projectData.existingStructure);
            newStructure = new NewStructure(projectData.newStructure);
        }
    }
}
