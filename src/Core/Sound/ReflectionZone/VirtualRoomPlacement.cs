using Oculus.Spatializer.Propagation;
using UnityEngine;
