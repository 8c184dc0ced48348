// Stand-in for the Unity engine, which cannot run here: only what src/, example/ and tests/ call, and a
// plain frame loop (Engine.Step) doing the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 v, float k) => new(v.x * k, v.y * k);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => ((N.Vector3)this).Length();
        public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
        public static Vector3 operator *(Vector3 v, float k) => (N.Vector3)v * k;
        public static Vector3 operator *(float k, Vector3 v) => (N.Vector3)v * k;
        public static Vector3 MoveTowards(Vector3 atual, Vector3 alvo, float passo) =>
            (alvo - atual).magnitude <= passo ? alvo : atual + (alvo - atual) * (passo / (alvo - atual).magnitude);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
    }

    public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

    public static class Random
    {
        /// <summary>
        /// This stub never returns max, because NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
    }

    public static class Debug { public static void Log(object mensagem) => Console.WriteLine(mensagem); }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds(float segundos) { internal float segundos = segundos; }

    public class Object
    {
        public string name;

        /// <summary>
        /// This stub copies only this object's own components, each through a shallow
        /// MemberwiseClone, and no child objects, and the copy always joins the scene; Unity clones
        /// the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copia = new GameObject(original.name) { tag = original.tag };
            copia.SetActive(original.activeSelf);
            foreach (var c in original.componentes.Skip(1))
            {
                var novo = (Component)c.MemberwiseClone();
                novo.gameObject = copia;
                copia.componentes.Add(novo);
            }
            copia.transform.position = position;
            copia.transform.rotation = rotation;
            return copia;
        }

        /// <summary>
        /// Only a GameObject can be passed in this stub: a component throws an invalid cast, where
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) =>
            Engine.Agendar(t, (GameObject)obj, () => Engine.objetos.Remove((GameObject)obj));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> componentes = new();
        public Transform transform => (Transform)componentes[0];

        // An asset (a prefab) stays out of the scene and runs nothing.
        public GameObject(string name = "", bool asset = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!asset) Engine.objetos.Add(this);
        }

        /// <summary>
        /// In this stub, deactivating a parent leaves its children running, while Unity stops them
        /// too.
        /// </summary>
        public void SetActive(bool ativo) => activeSelf = ativo;
        public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            componentes.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// In this stub, a tag that is not defined gives an empty array, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objetos.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool iniciado;
        public void Invoke(string metodo, float t) => Engine.Agendar(t, gameObject, () => Engine.Enviar(this, metodo));
        /// <summary>
        /// In this stub, a coroutine that yields null, or anything other than WaitForSeconds,
        /// resumes later in the same Step, not in the next frame as in Unity.
        /// </summary>
        public void StartCoroutine(string metodo) => Engine.Avancar(this, (IEnumerator)Engine.Enviar(this, metodo));
    }

    public class Transform : Component
    {
        // Carries the object along at its offset; rotation is not passed on.
        public Transform parent;
        Vector3 local;
        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }
        public Quaternion rotation = new() { q = N.Quaternion.Identity };
        public Vector3 forward => N.Vector3.Transform(N.Vector3.UnitZ, rotation.q);

        public void LookAt(Transform alvo) => LookAt(alvo.position);
        public void LookAt(Vector3 ponto)
        {
            var d = ponto - position;
            if (d.magnitude == 0) return;
            rotation.q = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), -MathF.Asin(d.y / d.magnitude), 0);
        }
        public void Rotate(Vector3 graus)
        {
            var r = graus * (MathF.PI / 180);
            rotation.q *= N.Quaternion.CreateFromYawPitchRoll(r.y, r.x, r.z);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public readonly List<string> triggers = new();
        public void SetBool(string nome, bool valor) => bools[nome] = valor;
        public bool GetBool(string nome) => bools.GetValueOrDefault(nome);
        public void SetTrigger(string nome) => triggers.Add(nome);
    }

    public class AudioClip : Object { public AudioClip(string name) => this.name = name; }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public readonly List<AudioClip> played = new();
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip som) => played.Add(som);
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        // One physics step (0.02 s) on a body of mass 1.
        public void AddForce(Vector3 forca) => velocity += forca * 0.02f;
    }

    public class Collider : Component { public float radius = 0.5f; }

    public class Material
    {
        readonly Dictionary<string, Vector2> offsets = new();
        public void SetTextureOffset(string nome, Vector2 offset) => offsets[nome] = offset;
        public Vector2 GetTextureOffset(string nome) => offsets.GetValueOrDefault(nome);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    // The frame loop: one Step, one frame of dt seconds.
    public static class Engine
    {
        internal static readonly List<GameObject> objetos = new();
        static readonly List<(float quando, GameObject dono, Action acao)> agenda = new();
        static readonly HashSet<(Collider, Collider)> tocando = new();
        static float tempo;

        // An empty scene.
        public static void Reset()
        {
            objetos.Clear(); agenda.Clear(); tocando.Clear();
            tempo = 0; Time.timeScale = 1;
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            tempo += Time.deltaTime;
            var comps = objetos.Where(o => o.activeSelf).SelectMany(o => o.componentes).ToList();
            var scripts = comps.OfType<MonoBehaviour>().ToList();
            var novos = scripts.Where(m => !m.iniciado).ToList();
            // In this stub, Awake runs at the first Step after the object joins the scene, not
            // when the component is added as in Unity, so statics set in Awake stay unset until
            // then.
            novos.ForEach(m => Enviar(m, "Awake"));
            novos.ForEach(m => { Enviar(m, "Start"); m.iniciado = true; });
            scripts.ForEach(m => Enviar(m, "Update"));
            while (agenda.Count > 0 && agenda.Min(a => a.quando) <= tempo)
            {
                var a = agenda.MinBy(a => a.quando);
                agenda.Remove(a);
                if (objetos.Contains(a.dono)) a.acao();
            }
            scripts.ForEach(m => Enviar(m, "LateUpdate"));
            foreach (var r in comps.OfType<Rigidbody>())
            {
                if (r.useGravity) r.velocity.y -= 9.81f * Time.deltaTime;
                r.transform.position += r.velocity * Time.deltaTime;
            }
            var cols = comps.OfType<Collider>().ToList();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) tocando.Remove((a, b));
                    else if (tocando.Add((a, b))) { Tocou(a, b); Tocou(b, a); }
                }
        }

        /// <summary>
        /// In this stub, any two overlapping colliders get OnTriggerEnter; Unity needs one of them
        /// to be a trigger and one to have a Rigidbody.
        /// </summary>
        static void Tocou(Collider a, Collider b) =>
            a.gameObject.componentes.OfType<MonoBehaviour>().ToList().ForEach(m => Enviar(m, "OnTriggerEnter", b));

        internal static void Agendar(float t, GameObject dono, Action acao) => agenda.Add((tempo + t, dono, acao));

        internal static object Enviar(MonoBehaviour m, string metodo, params object[] args) =>
            m.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args);

        internal static void Avancar(MonoBehaviour m, IEnumerator passos)
        {
            if (passos.MoveNext()) Agendar((passos.Current as WaitForSeconds)?.segundos ?? 0, m.gameObject, () => Avancar(m, passos));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}
