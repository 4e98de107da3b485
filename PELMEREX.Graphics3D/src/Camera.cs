/*
 * Orbits a viewpoint around the origin on a sphere given by theta, phi and radius. Each change
 * goes through CalcPov, which turns the angles into the eye position, and then MoveCamera, which
 * builds cameraMatrix with LookAt towards the origin with Y up. Callers load that public matrix
 * into OpenGL. The Set methods only store values and rebuild nothing.
 */
using System;
using OpenTK;

namespace PELMEREX.Graphics3D
{
    public class Camera
    {
        public Matrix4 cameraMatrix;

        private double theta;
        private double phi;
        private double radius;

        private Vector3 pov;
        private Vector3 target = Vector3.Zero;
        private Vector3 up = Vector3.UnitY;

        public bool toFit;

        public Camera()
        {
            ResetCamera(-0.9f, 0.3, 25.0);
        }

        public void SetTheta(double t)
        {
            this.theta = t;
        }

        public void SetPhi(double p)
        {
            this.phi = p;
        }

        public void SetRadius(double r)
        {            
            this.radius = r;
        }

        public double GetTheta()
        {
            return this.theta;
        }

        public double GetPhi()
        {
            return this.phi;
        }

        public double GetRadius()
        {
            return this.radius;
        }

        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        private double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// evento codes: 1/2 raise or lower phi by 0.1/scaleFactor; 3/4 lower or raise theta by
        /// 0.02×scaleFactor; 5/6 shrink or grow the radius by a twentieth, kept within 1.5 to 500;
        /// 7 resets. Any other code, such as 0, only rebuilds the matrix. Angles are not clamped.
        /// </summary>
        public Matrix4 MoveCamera(int evento, int scaleFactor = 1)
        {
            switch (evento)
            {
                case 1:
                    this.phi += (0.1 / scaleFactor);
                    this.CalcPov();
                    break;
                case 2:
                    this.phi -= (0.1 / scaleFactor);
                    this.CalcPov();
                    break;
                case 3:
                    this.theta -= (0.02 * scaleFactor);
                    this.CalcPov();
                    
                    break;
                case 4:
                    this.theta += (0.02 * scaleFactor);
                    this.CalcPov();
                    
                    break;
                case 5:
                    // Zooming in from 25 gives 25 - 1.25 = 23.75; repeated steps approach 1.5 and
                    // stop there.
                    this.radius -= (this.radius / 20.0);
                    if (this.radius < 1.5)
                        this.radius = 1.5;
                    this.CalcPov();
                    break;
                case 6:
                    this.radius += (this.radius / 20.0);
                    if (this.radius > 500)
                        this.radius = 500;
                    this.CalcPov();
                    break;
                case 7:
                    this.ResetCamera(-0.9f, 0.3, 25);
                    break;
            }

            cameraMatrix = Matrix4.LookAt(pov, target, up);

            return cameraMatrix;
        }

        /// <summary>
        /// The -0.9f default is a float literal widened to double, so theta is about -0.8999999762.
        /// The radius set here is overwritten by ZoomTofitCamera at the end.
        /// </summary>
        public void ResetCamera(double t = -0.9f, double p = 0.3, double rad = 25)
        {
            this.theta = t;
            this.phi = p;
            this.radius = rad;

            if (this.radius > 500)
                this.radius = 500;

            this.CalcPov();
            this.MoveCamera(0);
            this.ZoomTofitCamera();
        }

        /// <summary>
        /// The radius becomes Scene.Zfit, floored at 25 and capped at 500: Zfit 10 gives 25, and
        /// 600 gives 500.
        /// </summary>
        public void ZoomTofitCamera()
        {
            if (Scene.Zfit < 25)
                this.radius = 25;
            else
                this.radius = Scene.Zfit;

            if (this.radius > 500)
                this.radius = 500;
            
            this.CalcPov();
            this.MoveCamera(0);
            this.toFit = false;
        }

        /// <summary>
        /// Converts spherical to Cartesian coordinates: radius 25, theta 0 and phi 0 put the eye at
        /// (0,0,25).
        /// </summary>
        private void CalcPov()
        {
            pov.X = (float)(this.radius * Math.Sin(this.theta) * Math.Cos(this.phi));
            pov.Y = (float)(this.radius * Math.Sin(this.phi));
            pov.Z = (float)(this.radius * Math.Cos(this.theta) * Math.Cos(this.phi));
        }
    }
}
