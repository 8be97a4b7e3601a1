import { LitElement, html } from '@umbraco-cms/backoffice/external/lit';
import { UmbChangeEvent } from '@umbraco-cms/backoffice/event';

/** Shows the data type's items by label and stores the picked item's value as a plain string. */
class DormeTixOptionListElement extends LitElement {
    static properties = { value: { type: String }, config: { attribute: false } };

    get items() {
        return this.config?.getValueByAlias('items') ?? [];
    }

    pick(value) {
        this.value = value;
        this.dispatchEvent(new UmbChangeEvent());
    }
}

export class DormeTixDropdownElement extends DormeTixOptionListElement {
    render() {
        const options = [{ name: '', value: '' }, ...this.items.map((item) => ({ name: item.label, value: item.value, selected: item.value === this.value }))];
        return html`<uui-select label="Option" .options=${options} @change=${(e) => this.pick(e.target.value)}></uui-select>`;
    }
}

export class DormeTixRadioListElement extends DormeTixOptionListElement {
    render() {
        return html`
            <uui-radio-group .value=${this.value ?? ''} @change=${(e) => this.pick(e.target.value)}>
                ${this.items.map((item) => html`<uui-radio value=${item.value} label=${item.label}></uui-radio>`)}
            </uui-radio-group>`;
    }
}

customElements.define('dormetix-dropdown', DormeTixDropdownElement);
customElements.define('dormetix-radio-list', DormeTixRadioListElement);
