using System;
using System.Collections.Generic;
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace PELMEREX.Graphics3D
{
    /// <summary>
    /// Application scene.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// The scale in which all inputed measurements are scaled.
        /// </summary>
        const float inputedScaledBy = 100f;
        /// <summary>
        /// The ordered labels to be drawn last, so they are rendered on screen correctly.
        /// </summary>
        List<CommonData.Label> orderedLabels;
        /// <summary>
        /// Labels that are selectable.
        /// </summary>
        List<CommonData.Label> pickingLabels;
        /// <summary>
        /// The new rebar Structure data.
        /// </summary>
        Structure newStructure;
        /// <summary>
        /// The existing structure data.
        /// </summary>
        Structure existingStructure;
        /// <summary>
        /// The support data.
        /// </summary>
        Structure support;
        /// <summary>
        /// The axis data.
        /// </summary>
        Axis axis;
        /// <summary>
        /// The X axis label.
        /// </summary>
        CommonData.Label lblX;
        /// <summary>
        /// The Y axis label.
        /// </summary>
        CommonData.Label lblY;
        /// <summary>
        /// The Z axis label.
        /// </summary>
        CommonData.Label lblZ;
        /// <summary>
        /// The normal force label.
        /// </summary>
        CommonData.Label lblNormalForce;
        /// <summary>
        /// The shear force label.
        /// </summary>
        CommonData.Label lblShear;
        /// <summary>
        /// The moment label.
        /// </summary>
        CommonData.Label lblMoment;
        /// <summary>
        /// The existing structure width label.
        /// </summary>
        CommonData.Label lblESwidth;
        /// <summary>
        /// The existing structure length label.
        /// </summary>
        CommonData.Label lblESlength;
        /// <summary>
        /// The existing structure depth label.
        /// </summary>
        CommonData.Label lblESdepth;
        /// <summary>
        /// The new rebar structure width label.
        /// </summary>
        CommonData.Label lblNSwidth;
        /// <summary>
        /// The new rebar structure depth label.
        /// </summary>
        CommonData.Label lblNSdepth;
        /// <summary>
        /// The support height label.
        /// </summary>
        CommonData.Label lblSupportH;
        /// <summary>
        /// The support width label.
        /// </summary>
        CommonData.Label lblSupportW;
        /// <summary>
        /// The label distance.
        /// </summary>
        float labelDistance = 1f;
        /// <summary>
        /// The scene quote data.
        /// </summary>
        Quote quote;
        /// <summary>
        /// The max size of all printed structures.
        /// </summary>
        double maxSize;
        internal static double Zfit
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Scene"/> class.
        /// </summary>
        public Scene()
        {
            newStructure = new Structure();
            existingStructure = new Structure();
            support = new Structure();
            axis = new Axis();
            quote = new Quote(0.8f);
        }

        /// <summary>
        /// Updates the scene.
        /// </summary>
        /// <param name="projectData">Project data.</param>
        /// <param name="camera">Camera reference.</param>
        /// <param name="evalData">Evaluation data.</param>
        /// <param name="drawRebars">If set to <c>true</c> the rebars in the new structure are drawed.</param>
        public void UpdateScene(PELMEREX.Project.Base projectData, ref Camera camera, PELMEREX.Calculate.EvaluationData evalData, bool drawRebars)
        {
            ManageStructures(projectData);
            DrawAxis(projectData);
            ManageLabels(projectData, ref camera);
            DrawScene(projectData, evalData, drawRebars);
            DrawExistingStructureQuote(projectData);
            DrawNewStructureQuote(projectData);
        }

        /// <summary>
        /// Draws the new structure quote.
        /// </summary>
        /// <param name="projectData">Project data.</param>
        void DrawNewStructureQuote(PELMEREX.Project.Base projectData)
        {
			
			Vector3 upperStart = new Vector3();
			Vector3 upperEnd = new Vector3();
			if (projectData.applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION || projectData.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
			{
				//inferior
				upperStart.X = -(newStructure.width / 2.0f);
				upperStart.Y = newStructure.height;
				upperStart.Z = -(newStructure.depth / 2.0f);

				upperEnd.X = newStructure.width / 2.0f;
				upperEnd.Y = upperStart.Y;
				upperEnd.Z = upperStart.Z;

                quote.DrawQuote(upperStart, upperEnd, "y+", 0);

				//lateral
				upperStart.X = upperEnd.X;
				upperStart.Y = upperEnd.Y;
				upperStart.Z = newStructure.depth / 2.0f;

                quote.DrawQuote(upperStart, upperEnd, "y+", 0);
				return;
			}
			upperStart.X = -(newStructure.width / 2.0f);
			upperStart.Y = -(newStructure.height/2.0f) + newStructure.offsetY;
			upperStart.Z = newStructure.depth + newStructure.offsetZ;

			upperEnd.X = newStructure.width / 2.0f;
			upperEnd.Y = upperStart.Y;
			upperEnd.Z = upperStart.Z;

            quote.DrawQuote(upperStart, upperEnd, "y-", 0);

			upperStart.X = upperEnd.X;
			upperStart.Y = newStructure.height / 2.0f + newStructure.offsetY;
			upperStart.Z = upperEnd.Z;

            quote.DrawQuote(upperStart, upperEnd, "xz", 90);
        }

        /// <summary>
        /// Draws the existing structure quote.
        /// </summary>
        /// <param name="data">Project data.</param>
		void DrawExistingStructureQuote(PELMEREX.Project.Base data)
		{
			Vector3 upperStart = new Vector3();
			Vector3 upperEnd = new Vector3();
			//frontal
			if(data.applicationType != PELMEREX.Project.ApplicationType.WALL_EXTENSION)
			{
				upperStart.X = -existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
				if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
				{
					upperStart.Y = upperEnd.Y = existingStructure.height / 2.0f + existingStructure.offsetY;
					upperStart.Z = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
				}
				else
				{
					upperStart.Y = upperEnd.Y = existingStructure.height / 2.0f + existingStructure.offsetY - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
					upperStart.Z = -existingStructure.depth + existingStructure.offsetZ;
				}

				upperEnd.X = existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
				if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
				{
					upperEnd.Z = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

				}
				else
				{
					upperEnd.Z = -existingStructure.depth + existingStructure.offsetZ;
				}

                quote.DrawQuote(upperStart, upperEnd, "y+", 0);

				//lateral
				if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
				{
					upperStart.X = upperEnd.X = -existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
					upperStart.Z = -existingStructure.depth + existingStructure.offsetZ - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
    				upperStart.Y = upperEnd.Y = -existingStructure.height;
				}
				else
				{
					upperStart.X = upperEnd.X;
					upperStart.Z = 0 + existingStructure.offsetZ;
					upperStart.Y = upperEnd.Y;
				}

				if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
				{
				    quote.DrawQuote(upperStart, upperEnd, "xz", 270);
				}
				else
				{
                    quote.DrawQuote(upperStart, upperEnd, "y+", 0);
				}

				//ladoD
				upperStart.X = -existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
				upperEnd.X = -existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
				if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
				{
    				upperStart.Y = existingStructure.height / 2.0f + existingStructure.offsetY;
					upperEnd.Y = -existingStructure.height / 2.0f + existingStructure.offsetY;
					upperStart.Z = upperEnd.Z = -existingStructure.depth + existingStructure.offsetZ - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
				}
				else
				{
    				upperStart.Y = existingStructure.height / 2.0f + existingStructure.offsetY - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
					upperEnd.Y = -existingStructure.height / 2.0f + existingStructure.offsetY - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
					upperStart.Z = upperEnd.Z = -existingStructure.depth + existingStructure.offsetZ;
				}
                quote.DrawQuote(upperStart, upperEnd, "xz", 270);
				return;
			}

			upperStart.X = -existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
			upperStart.Y = -existingStructure.height;
			upperStart.Z = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

			upperEnd.X = existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
			upperEnd.Y = -existingStructure.height;
			upperEnd.Z = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

            quote.DrawQuote(upperStart, upperEnd, "y-", 0);

			//lateral

			upperEnd.X = upperStart.X;
			upperEnd.Y = upperStart.Y;
			upperStart.Z = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

			upperEnd.Z = -existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

            quote.DrawQuote(upperStart, upperEnd, "y-", 0);

			//ladoD
			upperStart.X = upperEnd.X;
			upperStart.Y = 0;
			upperStart.Z = upperEnd.Z = -existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
            quote.DrawQuote(upperStart, upperEnd, "xz", 270);

		}

        /// <summary>
        /// Draws the scene.
        /// </summary>
        /// <param name="data">Project data.</param>
        /// <param name="evalData">Evaluation data.</param>
        /// <param name="drawRebars">If set to <c>true</c> draw rebars.</param>
        public void DrawScene(PELMEREX.Project.Base data, PELMEREX.Calculate.EvaluationData evalData, bool drawRebars)
        {
            if (data.applicationType != PELMEREX.Project.ApplicationType.FUNDATION && data.applicationType != PELMEREX.Project.ApplicationType.WALL_EXTENSION)
            {
                axis.DrawElement(data.applicationType, -axis.axisLenghtX, axis.axisLenghtY, axis.axisLenghtZ, data.loads.moment, data.loads.shearForce, data.loads.normalForce);
            }
            else
            {
                axis.DrawElement(data.applicationType, -axis.axisLenghtX, axis.axisLenghtY, axis.axisLenghtZ, data.loads.moment, data.loads.normalForce, data.loads.shearForce);
            }
            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL)
            {
                newStructure.DrawNewStructure(0, 0, 0, 0d);
            }
            else
            {
                newStructure.DrawNewStructure(0, newStructure.height, 0, 0d);
            }

			if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION || data.applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION)
			{
				existingStructure.DrawExistingStructure((0 - (float)data.newStructure.displacement.yDirection / inputedScaledBy), 0 , (0 - (float)data.newStructure.displacement.zDirection / inputedScaledBy), 0d);
			} 
			else 
			{
            	existingStructure.DrawExistingStructure((0 - (float)data.newStructure.displacement.yDirection / inputedScaledBy), (0 - (float)data.newStructure.displacement.zDirection / inputedScaledBy), 0 , 0d);
			}
            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
				Vector3 upperStart = new Vector3();
				Vector3 upperEnd = new Vector3();

                support.DrawSupport((0 - (float)data.newStructure.displacement.yDirection / inputedScaledBy), -existingStructure.height / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy, 0, 0);
				//superior
				upperStart.X = upperEnd.X =  -support.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
				upperStart.Y = upperEnd.Y =  -support.height - existingStructure.height / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
				upperStart.Z = 0.0f;
				upperEnd.Z = -support.depth;

                quote.DrawQuote(upperStart, upperEnd, "xz", 270);

				//inferior
				upperEnd.X = support.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
    			upperStart.Y = upperEnd.Y = -support.height - existingStructure.height / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy; 
				upperEnd.Z = 0.0f;

                quote.DrawQuote(upperStart, upperEnd, "y-", 0);
            }
            if (data.existingStructure.verificationRequired)
            {
                DrawESrebars(data, evalData.existingStructure);
            }
            if (drawRebars)
            {
                DrawNSrebars(data, evalData.newStructure, evalData.verificationTypeUpper, evalData.verificationTypeBottom);
            }
            for(int i = 0; i < orderedLabels.Count; i++)
            {
                if (Zfit < 25.0f)
                {
                    orderedLabels[i].Zfit = (float) Zfit;
                }
                else
                {
                    orderedLabels[i].Zfit = (float) (Zfit / 2);
                }
                orderedLabels[i].DrawLabel(true);
            }
            CleanAll(data.applicationType);
        }

        /// <summary>
        /// Gets the x coordinate.
        /// </summary>
        /// <returns>The x value of the drawn rebar.</returns>
        /// <param name="data">Project data.</param>
        /// <param name="evalData">Evaluation data.</param>
        /// <param name="rebar">Rebar data.</param>
        /// <param name="es">If set to <c>true</c> the rebar is for an existing structure.</param>
        /// <param name="longitudinal">If set to <c>true</c> the rebar is longitudinal.</param>
        float GetX(PELMEREX.Project.Base data, PELMEREX.Calculate.Structure evalData, PELMEREX.Calculate.Rebar rebar, bool es, bool longitudinal)
        {
            float x = 0;
            switch (data.applicationType)
            {
                case PELMEREX.Project.ApplicationType.SLAB_TO_SLAB:
                    if (longitudinal)
                    {
                        x = (float)rebar.coordinates.Y / inputedScaledBy;
                    }
                    else
                    {
                        x = ((float)rebar.coordinates.Y - (float)data.newStructure.displacement.yDirection) / inputedScaledBy + existingStructure.width / 2.0f;
                    }
                break;
                case PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT:
                    if (longitudinal)
                    {
                        x = (float)rebar.coordinates.Y / inputedScaledBy;
                    }
                    else
                    {
                        x = (float)(rebar.coordinates.Y + data.existingStructure.dimensions.width / 2.0) / inputedScaledBy;
                    }
                break;
                case PELMEREX.Project.ApplicationType.SLAB_TO_WALL:
                    if (es)
                    {
                        if (longitudinal)
                        {
                            x = (float)rebar.coordinates.Y / inputedScaledBy;
                        }
                        else
                        {
                            x = ((float)rebar.coordinates.Y) / inputedScaledBy + existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                        }
                    }
                    else
                    {
                        x = (float)rebar.coordinates.Y / inputedScaledBy;
                    }
                break;
                case PELMEREX.Project.ApplicationType.WALL_EXTENSION:
                    if (longitudinal)
                    {
                        x = (float)rebar.coordinates.Y / inputedScaledBy;
                    }
                    else
                    {
                        x = ((float)rebar.coordinates.Y) / inputedScaledBy + existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                    }
                break;
                case PELMEREX.Project.ApplicationType.FUNDATION:
                    if (es)
                    {
                        if (longitudinal)
                        {
                            x = (float)rebar.coordinates.Y / inputedScaledBy;
                        }
                        else
                        {
                            x = (float)(rebar.coordinates.Y + data.existingStructure.dimensions.width / 2.0 - data.newStructure.displacement.yDirection) / inputedScaledBy;
                        }
                    }
                    else
                    {
                        x = (float)rebar.coordinates.Y / inputedScaledBy;
                    }
                break;
            }
            return x;
        }

        /// <summary>
        /// Gets the y coordinate.
        /// </summary>
        /// <returns>The y coordinate of the drawn rebar.</returns>
        /// <param name="data">Project data.</param>
        /// <param name="evalData">Evaluation data.</param>
        /// <param name="rebar">Rebar data.</param>
        /// <param name="es">If set to <c>true</c> the rebar is for an existing structure.</param>
        /// <param name="longitudinal">If set to <c>true</c> the rebar is longitudinal.</param>
        /// <param name="upper">If set to <c>true</c> the rebar is in the upper layer.</param>
        float GetY(PELMEREX.Project.Base data, PELMEREX.Calculate.Structure evalData, PELMEREX.Calculate.Rebar rebar, bool es, bool longitudinal, bool upper)
        {
            float y = 0;
            switch (data.applicationType)
            {
                case PELMEREX.Project.ApplicationType.SLAB_TO_SLAB:
                    y = (float)rebar.coordinates.Z / inputedScaledBy;
                break;
                case PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT:
                    y = (float)rebar.coordinates.Z / inputedScaledBy;
                break;
                case PELMEREX.Project.ApplicationType.SLAB_TO_WALL:
                    if (es)
                    {
                        if (longitudinal)
                        {
                            y = ((float)rebar.coordinates.Z) / inputedScaledBy + existingStructure.height / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                        }
                        else
                        {
                            y = (float)rebar.coordinates.Z / inputedScaledBy;
                        }
                    }
                    else
                    {
                        y = (float)rebar.coordinates.Z / inputedScaledBy;
                    }
                break;
                case PELMEREX.Project.ApplicationType.WALL_EXTENSION:
                    if (es)
                    {
                        y = (float)rebar.coordinates.X / inputedScaledBy;
                    }
                    else
                    {
                        y = (float)rebar.coordinates.X / inputedScaledBy + newStructure.height;
                    }
                break;
                case PELMEREX.Project.ApplicationType.FUNDATION:
                    if (es)
                    {
                        if (upper)
                        {
                            y = (float)rebar.coordinates.X / inputedScaledBy;
                        }
                        else
                        {
                            y = (float)rebar.coordinates.X / inputedScaledBy;
                        }
                    }
                    else
                    {
                        y = (float)rebar.coordinates.X / inputedScaledBy + newStructure.height;
                    }
                break;
            }
            return y;
        }

        /// <summary>
        /// Gets the z coordinate.
        /// </summary>
        /// <returns>The z coordinate.</returns>
        /// <param name="data">Project data.</param>
        /// <param name="evalData">Evaluation data.</param>
        /// <param name="rebar">Rebar data.</param>
        /// <param name="es">If set to <c>true</c> the rebar is for an existing structure.</param>
        /// <param name="longitudinal">If set to <c>true</c> the rebar is longitudinal.</param>
        /// <param name="upper">If set to <c>true</c> the rebar is in the upper layer.</param>
        float GetZ(PELMEREX.Project.Base data, PELMEREX.Calculate.Structure evalData, PELMEREX.Calculate.Rebar rebar, bool es, bool longitudinal, bool upper)
        {
            float z = 0;
            switch (data.applicationType)
            {
                case PELMEREX.Project.ApplicationType.SLAB_TO_SLAB:
                    if (es)
                    {
                        z = (float)rebar.coordinates.X / inputedScaledBy;
                    }
                    else
                    {
                        z = (float)rebar.coordinates.X / inputedScaledBy + newStructure.depth;
                    }
                break;
                case PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT:
                    if (es)
                    {
                        z = (float)rebar.coordinates.X / inputedScaledBy;
                    }
                    else
                    {
                        z = (float)rebar.coordinates.X / inputedScaledBy + newStructure.depth;
                    }
                break;
                case PELMEREX.Project.ApplicationType.SLAB_TO_WALL:
                    if (es)
                    {
                        if (upper)
                        {
                            z = (float)rebar.coordinates.X / inputedScaledBy;
                        }
                        else
                        {
                            if (longitudinal)
                            {
                                z = (float)rebar.coordinates.X / inputedScaledBy - existingStructure.depth * 2;
                            }
                            else
                            {
                                z = (float)rebar.coordinates.X / inputedScaledBy - existingStructure.depth;
                            }
                        }
                    }
                    else
                    {
                        z = (float)rebar.coordinates.X / inputedScaledBy + newStructure.depth;
                    }
                break;
                case PELMEREX.Project.ApplicationType.WALL_EXTENSION:
                    if (es)
                    {
                        if (longitudinal)
                        {
                            float dist = newStructure.depth / 4.0f;
                            if (upper)
                            {
                                dist = 0 - dist;
                            }
                            z = (float)rebar.coordinates.X / inputedScaledBy + dist;
                        }
                        else
                        {
                            z = (float)-rebar.coordinates.Z / inputedScaledBy;
                        }
                    }
                    else
                    {
                        z = (float)-rebar.coordinates.Z / inputedScaledBy;
                    }
                break;
                case PELMEREX.Project.ApplicationType.FUNDATION:
                    if (es)
                    {
                        z = (float)-rebar.coordinates.Z / inputedScaledBy;
                    }
                    else
                    {
                        z = (float)-rebar.coordinates.Z / inputedScaledBy;
                    }
                break;
            }
            return z;
        }

        /// <summary>
        /// Draws the new rebar structure rebars.
        /// </summary>
        /// <param name="data">Project data.</param>
        /// <param name="evalData">Evaluation data.</param>
        void DrawNSrebars(PELMEREX.Project.Base data, PELMEREX.Calculate.Structure evalData, PELMEREX.Calculate.VerificationType verTypeUpper, PELMEREX.Calculate.VerificationType verTypeBottom)
        {
            PELMEREX.Calculate.NewStructure nsData = (PELMEREX.Calculate.NewStructure)evalData;
            float rebarUpperCoordinate = 0.0f;
            float rebarBottomCoordinate = 0.0f;
            bool horizontal = true;
            if (data.applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION || data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
            {
                horizontal = false;
            }
            if (data.newStructure.upper.installationLengthActive)
            {
                rebarUpperCoordinate = (horizontal ? newStructure.depth : newStructure.height) + (float)data.newStructure.upper.installationLength / inputedScaledBy;
            }
            else
            {
                if (horizontal)
                {
                    if(verTypeUpper == PELMEREX.Calculate.VerificationType.SPLICE)
                    {
                        rebarUpperCoordinate = newStructure.depth + (float)nsData.upperLayer.spliceVerification.linst / inputedScaledBy;
                    }
                    else if(verTypeUpper == PELMEREX.Calculate.VerificationType.ANCHORAGE)
                    {
                        rebarUpperCoordinate = newStructure.depth + (float)nsData.upperLayer.anchorageVerification.linst / inputedScaledBy;
                    }
                    else
                    {
                        rebarUpperCoordinate = newStructure.depth;
                    }
                }
                else
                {
                    if(verTypeUpper == PELMEREX.Calculate.VerificationType.SPLICE)
                    {
                        rebarUpperCoordinate = newStructure.height + (float)nsData.upperLayer.spliceVerification.linst / inputedScaledBy;
                    }
                    else if(verTypeUpper == PELMEREX.Calculate.VerificationType.ANCHORAGE)
                    {
                        rebarUpperCoordinate = newStructure.height + (float)nsData.upperLayer.anchorageVerification.linst / inputedScaledBy;
                    }
                    else
                    {
                        rebarUpperCoordinate = newStructure.height;
                    }
                }
            }
            if(data.newStructure.bottom.installationLengthActive)
            {
                rebarBottomCoordinate = (horizontal ? newStructure.depth : newStructure.height) + (float)data.newStructure.bottom.installationLength / inputedScaledBy;
            }
            else
            {
                if (horizontal)
                {
					if(verTypeBottom == PELMEREX.Calculate.VerificationType.SPLICE)
                    {
                        rebarBottomCoordinate = newStructure.depth + (float)nsData.bottomLayer.spliceVerification.linst / inputedScaledBy;
                    }
                    else if(verTypeBottom == PELMEREX.Calculate.VerificationType.ANCHORAGE)
                    {
                        rebarBottomCoordinate = newStructure.depth + (float)nsData.bottomLayer.anchorageVerification.linst / inputedScaledBy;
                    }
                    else
                    {
                        rebarBottomCoordinate = newStructure.depth;
                    }
                }
                else
                {
                    if(verTypeBottom == PELMEREX.Calculate.VerificationType.SPLICE)
                    {
                        rebarBottomCoordinate = newStructure.height + (float)nsData.bottomLayer.spliceVerification.linst / inputedScaledBy;
                    }
                    else if(verTypeBottom == PELMEREX.Calculate.VerificationType.ANCHORAGE)
                    {
                        rebarBottomCoordinate = newStructure.height + (float)nsData.bottomLayer.anchorageVerification.linst / inputedScaledBy;
                    }
                    else
                    {
                        rebarBottomCoordinate = newStructure.height;
                    }
                }
            }
            if (data.newStructure.upper.active && data.newStructure.upper.longitudinal.active)
            {
                foreach (PELMEREX.Calculate.Rebar rebar in nsData.upperLayer.longitudinal.rebars)
                {
                    newStructure.DrawRebar(GetX(data, evalData, rebar, false, true), GetY(data, evalData, rebar, false, true, true), GetZ(data, evalData, rebar, false, true, true), (float)data.newStructure.upper.longitudinal.diameter / inputedScaledBy, "longitudinal", rebarUpperCoordinate, false, horizontal);
                }
            }
            if (data.newStructure.bottom.active && data.newStructure.bottom.longitudinal.active)
            {
                foreach (PELMEREX.Calculate.Rebar rebar in nsData.bottomLayer.longitudinal.rebars)
                {
                    newStructure.DrawRebar(GetX(data, evalData, rebar, false, true), GetY(data, evalData, rebar, false, true, false), GetZ(data, evalData, rebar, false, true, false), (float)data.newStructure.bottom.longitudinal.diameter / inputedScaledBy, "longitudinal", rebarBottomCoordinate, false, horizontal);
                }
            }
        }

        /// <summary>
        /// Draws the existing structure rebars.
        /// </summary>
        /// <param name="data">Project data.</param>
        /// <param name="evalData">Evaluation data.</param>
        void DrawESrebars(PELMEREX.Project.Base data, PELMEREX.Calculate.Structure evalData)
        {
            PELMEREX.Calculate.ExistingStructure esData = (PELMEREX.Calculate.ExistingStructure)evalData;
            bool horizontal = true;
            float coordinate = existingStructure.depth;
            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL || data.applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION || data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
            {
                horizontal = false;
            }
            if (data.existingStructure.upper.active)
            {
                if (data.existingStructure.upper.longitudinal.active)
                {
                    foreach (PELMEREX.Calculate.Rebar rebar in esData.upperLayer.longitudinal.rebars)
                    {
                        if (!horizontal)
                        {
                            coordinate = existingStructure.height;
                        }
                        existingStructure.DrawRebar(GetX(data, evalData, rebar, true, true), GetY(data, evalData, rebar, true, true, true), GetZ(data, evalData, rebar, true, true, true), (float)data.existingStructure.upper.longitudinal.diameter / inputedScaledBy, "longitudinal", coordinate, true, horizontal);
                    }
                }
                if (data.existingStructure.upper.transverse.active)
                {
                    coordinate = existingStructure.width;
                    foreach (PELMEREX.Calculate.Rebar rebar in esData.upperLayer.transverse.rebars)
                    {
                        existingStructure.DrawRebar(GetX(data, evalData, rebar, true, false), GetY(data, evalData, rebar, true, false, true), GetZ(data, evalData, rebar, true, false, true), (float)data.existingStructure.upper.transverse.diameter / inputedScaledBy, "transverse", coordinate, true, horizontal);
                    }
                }
            }
            if (data.existingStructure.bottom.active)
            {
                if (data.existingStructure.bottom.longitudinal.active)
                {
                    if (!horizontal)
                    {
                        coordinate = existingStructure.height;
                    }
                    else
                    {
                        coordinate = existingStructure.depth;
                    }
                    foreach (PELMEREX.Calculate.Rebar rebar in esData.bottomLayer.longitudinal.rebars)
                    {
                        existingStructure.DrawRebar(GetX(data, evalData, rebar, true, true), GetY(data, evalData, rebar, true, true, false), GetZ(data, evalData, rebar, true, true, false), (float)data.existingStructure.bottom.longitudinal.diameter / inputedScaledBy, "longitudinal", coordinate, true, horizontal);
                    }
                }
                if (data.existingStructure.bottom.transverse.active)
                {
                    coordinate = existingStructure.width;
                    foreach (PELMEREX.Calculate.Rebar rebar in esData.bottomLayer.transverse.rebars)
                    {
                        existingStructure.DrawRebar(GetX(data, evalData, rebar, true, false), GetY(data, evalData, rebar, true, false, false), GetZ(data, evalData, rebar, true, false, false), (float)data.existingStructure.bottom.transverse.diameter / inputedScaledBy, "transverse", coordinate, true, horizontal);
                    }
                }
            }
        }

        /// <summary>
        /// Manages the labels.
        /// </summary>
        /// <param name="data">Project data.</param>
        /// <param name="camera">Camera.</param>
        void ManageLabels(PELMEREX.Project.Base data, ref Camera camera)
        {
            orderedLabels = new List<CommonData.Label>();
            pickingLabels = new List<CommonData.Label>();

            SetAxisLabels(data.applicationType, ref camera);
            SetLoadsLabels(data.loads, data.applicationType, ref camera);

            SetExistingStructureLabels(data, ref camera);

            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                SetSupportLabels(data, ref camera);
            }
            SetNewStructureLabels(data, ref camera);

        }

        /// <summary>
        /// Sets the support labels.
        /// </summary>
        /// <param name="data">Project data.</param>
        /// <param name="camera">Camera.</param>
        void SetSupportLabels(PELMEREX.Project.Base data, ref Camera camera)
        {
            lblSupportH = new CommonData.Label((decimal)data.existingStructure.dimensions.supportHeight, "supportHeight");
            lblSupportW = new CommonData.Label((decimal)data.existingStructure.dimensions.supportWidth, "supportWidth");

			float supportSideX = -support.width / 2.0f - labelDistance - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
			float supportSideY = -support.height - existingStructure.height / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
			float supportSideZ = -support.depth / 2.0f;

			float supportTopX = -(float)data.newStructure.displacement.yDirection / inputedScaledBy;
			float supportTopY = -support.height - labelDistance - existingStructure.height / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
			float supportTopZ = 0.0f;

            lblSupportH.SetLabelParameters(supportSideX, supportSideY, supportSideZ, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            lblSupportW.SetLabelParameters(supportTopX, supportTopY, supportTopZ, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());

            orderedLabels.Add(lblSupportH);
            orderedLabels.Add(lblSupportW);
            pickingLabels.Add(lblSupportH);
            pickingLabels.Add(lblSupportW);
        }
        /// <summary>
        /// Sets the new structure labels.
        /// </summary>
        /// <param name="data">Project Data.</param>
        /// <param name="camera">Camera.</param>
        void SetNewStructureLabels(PELMEREX.Project.Base data, ref Camera camera)
        {
            float nsLabelX, nsLabelY, nsLabelZ, nsLabel2X, nsLabel2Y, nsLabel2Z;
            nsLabelX = nsLabelY = nsLabelZ = nsLabel2X = nsLabel2Y = nsLabel2Z = 0;

            PELMEREX.Project.ShortDimensions nsDimensions = data.newStructure.dimensions;
            lblNSwidth = new CommonData.Label((decimal)nsDimensions.width, "NSwidth");
            lblNSdepth = new CommonData.Label((decimal)nsDimensions.thickness, "NSdepth");

            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL)
            {
                nsLabelX = 0;
                nsLabelY = -newStructure.height / 2.0f - labelDistance + newStructure.offsetY;
                nsLabelZ = newStructure.depth + newStructure.offsetZ;
                nsLabel2X = newStructure.width / 2.0f + labelDistance;
                nsLabel2Y = 0 + newStructure.offsetY;
                nsLabel2Z = newStructure.depth + newStructure.offsetZ;
            }
            else
            {
                nsLabelX = 0;
                nsLabelY = newStructure.height + labelDistance;
                nsLabelZ = -newStructure.depth / 2.0f;
                nsLabel2X = newStructure.width / 2.0f;
                nsLabel2Y = newStructure.height + labelDistance;
                nsLabel2Z = 0;
            }
            lblNSwidth.SetLabelParameters(nsLabelX, nsLabelY, nsLabelZ, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            lblNSdepth.SetLabelParameters(nsLabel2X, nsLabel2Y, nsLabel2Z, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());

            orderedLabels.Add(lblNSwidth);
            orderedLabels.Add(lblNSdepth);

            pickingLabels.Add(lblNSwidth);
            pickingLabels.Add(lblNSdepth);
        }

        /// <summary>
        /// Sets the existing structure labels.
        /// </summary>
        /// <param name="data">Project data.</param>
        /// <param name="camera">Camera.</param>
        void SetExistingStructureLabels(PELMEREX.Project.Base data, ref Camera camera)
        {
            float esLabelX, esLabelY, esLabelZ, esLabel2X, esLabel2Y, esLabel2Z, esLabel3X, esLabel3Y, esLabel3Z;
            esLabelX = esLabelY = esLabelZ = esLabel2X = esLabel2Y = esLabel2Z = esLabel3X = esLabel3Y = esLabel3Z = 0;

            PELMEREX.Project.Dimensions esDimensions = data.existingStructure.dimensions;
            lblESwidth = new CommonData.Label((decimal)esDimensions.width, "ESwidth");
            lblESlength = new CommonData.Label((decimal)esDimensions.length, "ESlength");
            lblESdepth = new CommonData.Label((decimal)esDimensions.thickness, "ESdepth");

            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT || data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
            {
                esLabelX = 0 - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
                {
					esLabelY = existingStructure.height / 2.0f + labelDistance + existingStructure.offsetY;
					esLabelZ = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                }
                else
                {
                	esLabelY = existingStructure.height / 2.0f + labelDistance + existingStructure.offsetY - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
					esLabelZ = -existingStructure.depth + existingStructure.offsetZ;
                }

            	if (data.applicationType != PELMEREX.Project.ApplicationType.FUNDATION)
            	{
                	esLabel2X = existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                	esLabel2Y = existingStructure.height / 2.0f + labelDistance + existingStructure.offsetY - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                	esLabel2Z = -existingStructure.depth / 2.0f + existingStructure.offsetZ;
				}
				else
				{
					esLabel2X = -existingStructure.width / 2.0f - labelDistance - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                	esLabel2Y = -existingStructure.height / 2.0f + existingStructure.offsetY;
                	esLabel2Z = -existingStructure.depth / 2.0f + existingStructure.offsetZ - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

				}

                esLabel3X = -existingStructure.width / 2.0f - labelDistance - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
				if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
				{
                	esLabel3Y = 0 + existingStructure.offsetY;
                	esLabel3Z = -existingStructure.depth + existingStructure.offsetZ - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
				}
				else
				{
                	esLabel3Y = 0 + existingStructure.offsetY - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                	esLabel3Z = -existingStructure.depth + existingStructure.offsetZ;
				}
            }
            else if(data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL)
            {
                esLabelX = -(float)data.newStructure.displacement.yDirection / inputedScaledBy;
                esLabelY = existingStructure.height / 2.0f + labelDistance - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                esLabelZ = -existingStructure.depth;

                esLabel2X = -existingStructure.width / 2.0f - labelDistance - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                esLabel2Y = 0 - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                esLabel2Z = -existingStructure.depth;

                esLabel3X = existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                esLabel3Y = existingStructure.height / 2.0f + labelDistance - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
                esLabel3Z = -existingStructure.depth / 2.0f;
            }
            else
            {
                esLabelX = -(float)data.newStructure.displacement.yDirection / inputedScaledBy;
                esLabelY = -existingStructure.height - labelDistance;
                esLabelZ = existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

                esLabel2X = -existingStructure.width / 2.0f - labelDistance - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                esLabel2Y = -existingStructure.height / 2.0f;
                esLabel2Z = -existingStructure.depth / 2.0f - (float)data.newStructure.displacement.zDirection / inputedScaledBy;

                esLabel3X = -existingStructure.width / 2.0f - (float)data.newStructure.displacement.yDirection / inputedScaledBy;
                esLabel3Y = -existingStructure.height - labelDistance;
                esLabel3Z = 0 - (float)data.newStructure.displacement.zDirection / inputedScaledBy;
            }
            lblESwidth.SetLabelParameters(esLabelX, esLabelY, esLabelZ, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            lblESlength.SetLabelParameters(esLabel2X, esLabel2Y, esLabel2Z, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            lblESdepth.SetLabelParameters(esLabel3X, esLabel3Y, esLabel3Z, 0, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());

            orderedLabels.Add(lblESwidth);
            orderedLabels.Add(lblESlength);
            orderedLabels.Add(lblESdepth);
            pickingLabels.Add(lblESwidth);
            pickingLabels.Add(lblESlength);
            pickingLabels.Add(lblESdepth);

        }

        /// <summary>
        /// Sets the axis labels.
        /// </summary>
        /// <param name="type">Application Type.</param>
        /// <param name="camera">Camera.</param>
        void SetAxisLabels(PELMEREX.Project.ApplicationType type, ref Camera camera)
        {
            if (type != PELMEREX.Project.ApplicationType.FUNDATION && type != PELMEREX.Project.ApplicationType.WALL_EXTENSION)
            {
                lblX = new CommonData.Label("Y", 2, "");
				lblY = new CommonData.Label("Z", 2, "");
				lblZ = new CommonData.Label("X", 2, "");
				
            }
            else
            {
                lblX = new CommonData.Label("Y", 2, "");
                lblY = new CommonData.Label("X", 2, "");
				lblZ = new CommonData.Label("Z", 2, "");		
            }
            lblX.SetLabelParameters(axis.axisLenghtX + axis.arrowHeight + labelDistance, 0f, 0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            lblY.SetLabelParameters(0f, axis.axisLenghtY + axis.arrowHeight + labelDistance, 0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            if (type == PELMEREX.Project.ApplicationType.FUNDATION || type == PELMEREX.Project.ApplicationType.WALL_EXTENSION)
			{
				lblZ.SetLabelParameters(0f, 0f, -axis.axisLenghtZ -axis.arrowHeight - labelDistance, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
			}
			else
			{
            lblZ.SetLabelParameters(0f, 0f, axis.axisLenghtZ + axis.arrowHeight + labelDistance, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
			}

            orderedLabels.Add(lblX);
            orderedLabels.Add(lblY);
            orderedLabels.Add(lblZ);
        }

        /// <summary>
        /// Sets the structure loads labels.
        /// </summary>
        /// <param name="loads">Loads.</param>
        /// <param name="applicationType">Application Type.</param>
        /// <param name="camera">Camera.</param>
        void SetLoadsLabels(PELMEREX.Project.Loads loads, PELMEREX.Project.ApplicationType applicationType, ref Camera camera)
        {
            lblNormalForce = new CommonData.Label(Math.Abs((decimal)loads.normalForce), "normalForce", (decimal) loads.normalForce);
            lblShear = new CommonData.Label(Math.Abs((decimal)loads.shearForce), "shearForce", (decimal) loads.shearForce);
            lblMoment = new CommonData.Label(Math.Abs((decimal)loads.moment), "moment", (decimal) loads.moment);

            if (applicationType != PELMEREX.Project.ApplicationType.FUNDATION && applicationType != PELMEREX.Project.ApplicationType.WALL_EXTENSION)
            {
                float offsetShearY = 3;
                if (applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT)
                {
                    offsetShearY = 6;
                }
                else if (applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL)
                {
                    offsetShearY = 0.0f;
                }
                
                lblNormalForce.SetLabelParameters(1.0f, 0f, axis.axisLenghtZ + labelDistance + 2.0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
                lblShear.SetLabelParameters(1.0f, -axis.axisLenghtY - labelDistance - offsetShearY, 0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
                lblMoment.SetLabelParameters(-axis.axisLenghtX - labelDistance, 0, 0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            }
            else
            {
				if(applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION)
				{
                	lblShear.SetLabelParameters(1.0f, 0f, axis.axisLenghtZ + labelDistance - 2.0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
				}
				else
				{
                	lblShear.SetLabelParameters(1.0f, 0f, axis.axisLenghtZ + labelDistance + 2.0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());				
				}
                lblNormalForce.SetLabelParameters(1.0f, axis.axisLenghtY + labelDistance + 2.0f, 0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
                lblMoment.SetLabelParameters(-axis.axisLenghtX - labelDistance, 0, 0f, 0f, camera.GetRadius(), 90.0f, camera.GetTheta(), camera.GetPhi());
            }

            orderedLabels.Add(lblNormalForce);
            orderedLabels.Add(lblShear);
            orderedLabels.Add(lblMoment);
            pickingLabels.Add(lblNormalForce);
            pickingLabels.Add(lblShear);
            pickingLabels.Add(lblMoment);
        }

        /// <summary>
        /// Draws the axis.
        /// </summary>
        /// <param name="data">Project data.</param>
        void DrawAxis(PELMEREX.Project.Base data)
        {
            axis.axisThick = 0.005f;
            axis.forceAxisThick = 0.03f;
            axis.arrowThick = 0.04f;
            axis.arrowHeight = 0.055f;


            axis.axisLenghtX = existingStructure.width / 2.0f + 1.0f;
			if(existingStructure.width < newStructure.width)
			{
            	axis.axisLenghtX = newStructure.width / 2.0f + 1.0f;
			}

            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL)
            {
				axis.axisLenghtY = existingStructure.height / 2.0f + 1.0f;
				if(newStructure.height > existingStructure.height)
				{
					axis.axisLenghtY = newStructure.height / 2.0f + 1.0f;
				}
            }
            else
            {
                axis.axisLenghtY = newStructure.height + 1.0f;
            }

            if (data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
            {
                axis.axisLenghtZ = existingStructure.depth/2.0f+1.0f;
            }
            else
            {
                axis.axisLenghtZ = 5.5f;
            }

            axis.arrowThick = 0.1f;
            axis.arrowHeight = 0.5f;
            bool vertical = false;
			if(data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION || data.applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION)
			{
				vertical = true;
			}
            axis.DrawElement(0, 0, 0, vertical);
        }

        /// <summary>
        /// Manages the structures.
        /// </summary>
        /// <param name="data">Project data.</param>
        void ManageStructures(PELMEREX.Project.Base data)
        {
            maxSize = double.MinValue;

            maxSize = Math.Max(maxSize, data.existingStructure.dimensions.width / inputedScaledBy);
            maxSize = Math.Max(maxSize, data.existingStructure.dimensions.length / inputedScaledBy);
            maxSize = Math.Max(maxSize, data.existingStructure.dimensions.thickness / inputedScaledBy);

            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT || data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION)
            {
                existingStructure.width = (float)data.existingStructure.dimensions.width / inputedScaledBy;
                existingStructure.height = (float)data.existingStructure.dimensions.thickness / inputedScaledBy;
                existingStructure.depth = (float)data.existingStructure.dimensions.length / inputedScaledBy;
            }
            else
            {
                existingStructure.width = (float)data.existingStructure.dimensions.width / inputedScaledBy;
                existingStructure.height = (float)data.existingStructure.dimensions.length / inputedScaledBy;
                existingStructure.depth = (float)data.existingStructure.dimensions.thickness / inputedScaledBy;
            }

            maxSize = Math.Max(maxSize, data.newStructure.dimensions.width / inputedScaledBy);
            maxSize = Math.Max(maxSize, data.newStructure.dimensions.thickness / inputedScaledBy);
            
            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT || data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_WALL)
            {
                newStructure.width = (float)data.newStructure.dimensions.width / inputedScaledBy;
                newStructure.height = (float)data.newStructure.dimensions.thickness / inputedScaledBy;
                newStructure.depth = 5.0f;
            }
            else
            {
                newStructure.width = (float)data.newStructure.dimensions.width / inputedScaledBy;
                newStructure.height = 5.0f;
                newStructure.depth = (float)data.newStructure.dimensions.thickness / inputedScaledBy;
            }

            if (data.applicationType == PELMEREX.Project.ApplicationType.FUNDATION || data.applicationType == PELMEREX.Project.ApplicationType.WALL_EXTENSION)
        	{
                existingStructure.offsetZ = existingStructure.depth / 2.0f;
                newStructure.offsetZ = -newStructure.depth / 2.0f;
                existingStructure.offsetY = -existingStructure.height / 2.0f;
                newStructure.offsetY = -newStructure.height / 2.0f;
			}
			else
			{
                existingStructure.offsetZ = 0;
                newStructure.offsetZ = 0;
                existingStructure.offsetY = 0;
                newStructure.offsetY = 0;
            }

            if (data.applicationType == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                maxSize = Math.Max(maxSize, data.existingStructure.dimensions.supportHeight / inputedScaledBy);
                maxSize = Math.Max(maxSize, data.existingStructure.dimensions.supportWidth / inputedScaledBy);
                support.height = 5.0f;
                support.depth = (float)data.existingStructure.dimensions.supportHeight / inputedScaledBy;
                support.width = (float)data.existingStructure.dimensions.supportWidth / inputedScaledBy;
            }
            Zfit = maxSize * 1.5;

            existingStructure.textureName = "concretecap";
            existingStructure.secondTextureName = "concrete";
            existingStructure.SetTexture();
            existingStructure.SetSecondTexture();
            newStructure.r = 60;
            newStructure.g = 179;
            newStructure.b = 113;

            support.r = support.g = support.b = 169;
        }

        /// <summary>
        /// Determines whether a click is on a label.
        /// </summary>
        /// <returns>The label the mouse click targeted to.</returns>
        /// <param name="mouseX">The mouse x location.</param>
        /// <param name="mouseY">The mouse y location.</param>
        /// <param name="viewMatrix">The current view matrix.</param>
        /// <param name="projectionMatrix">The current perspective matrix.</param>
        /// <param name="screenWidth">The screen width.</param>
        /// <param name="screenHeight">The screen height.</param>
        public CommonData.Label clickOnLabel(int mouseX, int mouseY, Matrix4 viewMatrix, Matrix4 projectionMatrix, int screenWidth, int screenHeight)
        {
            if (pickingLabels != null)
            {
                Vector2 upperLeft, lowerRight;
                for (int i = 0; i < pickingLabels.Count; i++)
                {
                    upperLeft = pickingLabels[i].Convert(pickingLabels[i].topLeftPoint, viewMatrix, projectionMatrix, screenWidth, screenHeight);
                    lowerRight = pickingLabels[i].Convert(pickingLabels[i].btmRightPoint, viewMatrix, projectionMatrix, screenWidth, screenHeight);
                    float xOff = Math.Abs((upperLeft.X - screenWidth) / 64);
                    float yOff = (upperLeft.Y - lowerRight.Y) / 4;
                    upperLeft.Y += yOff;
                    lowerRight.Y += yOff;
                    if (upperLeft.X < screenWidth / 2f && lowerRight.X < screenWidth / 2f)
                    {
                        upperLeft.X += xOff;
                        lowerRight.X += xOff;
                    }
                    else
                    {
                        upperLeft.X -= xOff;
                        lowerRight.X -= xOff;
                    }
                    if (mouseX < lowerRight.X && mouseX > upperLeft.X && mouseY < upperLeft.Y && mouseY > lowerRight.Y)
                    {
                        return pickingLabels[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Cleans all buffers
        /// </summary>
        /// <param name="type">Application Type.</param>
        void CleanAll(PELMEREX.Project.ApplicationType type)
        {
            GL.DeleteTexture(axis.id);
            GL.DeleteTexture(lblX.id);
            GL.DeleteTexture(lblY.id);
            GL.DeleteTexture(lblZ.id);
            GL.DeleteTexture(lblESwidth.id);
            GL.DeleteTexture(lblESlength.id);
            GL.DeleteTexture(lblESdepth.id);
            GL.DeleteTexture(lblNSwidth.id);
            GL.DeleteTexture(lblNSdepth.id);
            GL.DeleteTexture(lblNormalForce.id);
            GL.DeleteTexture(lblShear.id);
            GL.DeleteTexture(lblMoment.id);

            if (type == PELMEREX.Project.ApplicationType.SLAB_TO_SLAB_SUPPORT)
            {
                GL.DeleteTexture(lblSupportH.id);
                GL.DeleteTexture(lblSupportW.id);
            }

            GL.DeleteTexture(existingStructure.id);
            GL.DeleteTexture(existingStructure.id2);
        }
    }
}
