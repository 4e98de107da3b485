/*
 * Round-trips a project through Save and Load and compares each part by its JSON serialization. It
 * then checks that Load reports failure for broken or missing files. The saved project sets values
 * in every part, so a field that is not written or not restored shows up as a JSON mismatch.
 */
using System.IO;
using Newtonsoft.Json;
using PELMEREX.Project;
using Xunit;

namespace PELMEREX.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void SavedProjectOpensWithEveryPart()
        {
            // The application type goes through the constructor and the design method through a
            // field, so both routes are covered by the round trip.
            Base saved = new Base(ApplicationType.WALL_EXTENSION);
            saved.designMethod = DesignMethod.YIELD;
            saved.existingStructure.strengthClass = "C30/37";
            saved.existingStructure.dimensions.length = 1800;
            saved.existingStructure.dimensions.supportHeight = 420;
            saved.existingStructure.temp.longTerm = 35;
            saved.existingStructure.upper.active = true;
            saved.existingStructure.upper.bondCondition = BondCondition.POOR;
            saved.existingStructure.bottom.longitudinal.diameter = 16;
            saved.existingStructure.bottom.transverse.inputType = InputType.SPACING;
            saved.existingStructure.rebarType = new Project.Rebar(2, "B500B", 500, 540, 5);
            saved.existingStructure.rebarType.straight = true;
            saved.existingStructure.coverToFrontFace = 45;
            saved.newStructure.dimensions.thickness = 320;
            saved.newStructure.displacement.zDirection = 25;
            saved.newStructure.drillingMethod.method = "Hammer";
            saved.newStructure.upper.installationLengthActive = true;
            saved.newStructure.upper.installationLength = 640;
            saved.newStructure.bottom.longitudinal.n = 8;
            saved.newStructure.shearReinforcement.strutAngle = 30;
            saved.newStructure.envelopeTensile.enabled = true;
            saved.loads.moment = 55.5;
            saved.loads.shearForce = 40;
            saved.projectNote.projectName = "Bridge deck";
            saved.projectNote.projectNoteText = "second line";
            saved.selectedProduct.familyID = 9;
            saved.selectedProduct.name = "Injection mortar";
            saved.selectedProduct.a1 = 2.5;
            saved.selectedProduct.anchorTempLongTerm = 43;
            saved.selectedProduct.instData.Add(new InstallationData { Rebar_diam = 12, Max_embed_depth = 1000 });
            // GetTempFileName already creates an empty file, so Save has to write over an existing
            // file.
            string file = Path.GetTempFileName();

            Assert.True(saved.Save(file));
            Base opened = new Base();
            // A different familyID set before Load checks that Load replaces the selected
            // product's values rather than keeping them: 3 must become 9.
            opened.selectedProduct.familyID = 3;
            Assert.True(opened.Load(file));

            Assert.Equal(ApplicationType.WALL_EXTENSION, opened.applicationType);
            Assert.Equal(DesignMethod.YIELD, opened.designMethod);
            // Comparing JSON checks every serialized member at once without needing Equals on each
            // part. Members the serializer skips are not compared.
            Assert.Equal(JsonConvert.SerializeObject(saved.existingStructure), JsonConvert.SerializeObject(opened.existingStructure));
            Assert.Equal(JsonConvert.SerializeObject(saved.newStructure), JsonConvert.SerializeObject(opened.newStructure));
            Assert.Equal(JsonConvert.SerializeObject(saved.loads), JsonConvert.SerializeObject(opened.loads));
            Assert.Equal(JsonConvert.SerializeObject(saved.projectNote), JsonConvert.SerializeObject(opened.projectNote));
            Assert.Equal(JsonConvert.SerializeObject(saved.selectedProduct), JsonConvert.SerializeObject(opened.selectedProduct));
        }

        [Fact]
        public void OpeningAMissingOrUnreadableFileFails()
        {
            string file = Path.GetTempFileName();
            // The file exists but holds broken JSON, and Load must return false for it rather than
            // throw.
            File.WriteAllText(file, "{ not json");

            Assert.False(new Base().Load(file));
            // A path with no file behind it must give false as well.
            Assert.False(new Base().Load(file + ".missing"));
        }
    }
}
